/*
 * Holds the proxy behind a family instance's placing arguments and releases it on disposal. The
 * public Dispose calls Dispose(true), which goes through __ManagedObject to
 * ReleaseUnmanagedResources(true) and disposes the proxy. Only that path touches the proxy,
 * because the false path does nothing.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This class wraps the placing args of a family instance.
    /// </summary>
    public class FamilyInstancePlacingArgs : IDisposable
    {
        internal Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy m_proxy;

        internal FamilyInstancePlacingArgs(object proxy)
        {
            // Any argument that is not a FamilyInstancePlacingArgsProxy leaves m_proxy null.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy;
        }

        private void __ManagedObject() { ReleaseUnmanagedResources(true); }
        private void __ManagedObjectDtor() { ReleaseUnmanagedResources(false); }

        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                IDisposable thisAsIDisposable = (IDisposable)m_proxy;
                if (thisAsIDisposable != null)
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
            // The bool is marshalled as one byte across the interop boundary. The value comes
            // straight from the proxy, so a null proxy throws here.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return getProxyAsFamilyInstancePlacingArgsProxy().IsValidObject; }
        }

        internal Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy getProxy()
        {
            return m_proxy;
        }
        
        internal Autodesk.Revit.Proxy.UI.FamilyInstancePlacingArgsProxy getProxyAsFamilyInstancePlacingArgsProxy()
        {
            return getProxy();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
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
            // Called after the proxy has been released so the runtime does not also finalize this
            // object.
            GC.SuppressFinalize(this);
        }
    }
}
