/*
 * Holds the proxy for pipe fitting and accessory pressure drop UI data and releases it on
 * disposal. Dispose() calls Dispose(true), which runs __ManagedObject and then
 * ReleaseUnmanagedResources(true), and that disposes the proxy if one is present. Dispose(false)
 * reaches ReleaseUnmanagedResources(false) and does not touch the proxy.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI.Plumbing
{
    public class PipeFittingAndAccessoryPressureDropUIData : System.IDisposable
    {
        internal Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy m_proxy;

        internal PipeFittingAndAccessoryPressureDropUIData(object proxy)
        {
            // An argument that is not a PipeFittingAndAccessoryPressureDropUIDataProxy leaves
            // m_proxy null, and IsValidObject then throws NullReferenceException.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy;
        }

        private void __ManagedObject() { ReleaseUnmanagedResources(true); }
        private void __ManagedObjectDtor() { ReleaseUnmanagedResources(false); }

        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // A null proxy casts to null, and the check below skips it.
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
            [return: MarshalAs(UnmanagedType.U1)]
            get { return getProxyAsPipeFittingAndAccessoryPressureDropUIDataProxy().IsValidObject; }
        }

        internal Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy getProxy()
        {
            // The field already has this type, so this method and the one below both return
            // m_proxy itself.
            return m_proxy as Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy;
        }

        internal Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy getProxyAsPipeFittingAndAccessoryPressureDropUIDataProxy()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy;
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
            // Keeps the runtime from finalizing this object after the proxy has been released.
            GC.SuppressFinalize(this);
        }
    }
}
