/*
 * Wraps a proxy object for the current user's double-click settings and ties the proxy's lifetime
 * to this wrapper. Dispose runs Dispose(true), which reaches ReleaseUnmanagedResources(true) and
 * disposes the proxy. The false path releases nothing.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// This class wraps the capabilities associated with current user's double click preferences.
  /// </summary>    
  public class DoubleClickOptions : IDisposable
  {    
  internal Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy m_proxy;

  internal DoubleClickOptions(object proxy)
  {
    // The as cast leaves m_proxy null when the argument is not a DoubleClickOptionsProxy, and
    // IsValidObject then throws NullReferenceException.
    m_proxy = proxy as Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy;
  }

  private void __ManagedObject() { ReleaseUnmanagedResources(true); }
  private void __ManagedObjectDtor() { ReleaseUnmanagedResources(false); }

  protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if ( disposing )
    {
      // A null m_proxy casts to null and is skipped by the check below, so disposing an empty
      // wrapper does nothing.
      IDisposable thisAsIDisposable = (IDisposable)m_proxy;
      if ( thisAsIDisposable != null )
      {
        thisAsIDisposable.Dispose();
      }
    }
  }
  
 /// <summary>
 /// Indicates whether the underlying API object is valid.
 /// </summary>
 public bool IsValidObject
 {
  [return: MarshalAs(UnmanagedType.U1)]
  get { return getProxyAsDoubleClickOptionsProxy().IsValidObject; }
 }

    internal Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy getProxy()
    {

        // m_proxy already has this type, so the cast returns the stored reference unchanged.
        return m_proxy as Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy;

    }
  
   internal Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy getProxyAsDoubleClickOptionsProxy()
  {
   return getProxy() as Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy;

  }

  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if ( disposing )
    {
      __ManagedObject();
    }
    else
    {
      __ManagedObjectDtor();
    }
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
  }
}
