/*
 * Holds the proxy for duct fitting and accessory pressure drop UI data and releases it when
 * disposed. Dispose() calls Dispose(true), which runs __ManagedObject and then
 * ReleaseUnmanagedResources(true), and that disposes the proxy if one is present. The other path,
 * Dispose(false), reaches ReleaseUnmanagedResources(false) and leaves the proxy alone.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI.Mechanical
{
    public class DuctFittingAndAccessoryPressureDropUIData : System.IDisposable
    {
        internal Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy m_proxy;

        internal DuctFittingAndAccessoryPressureDropUIData(object proxy)
        {
            // An argument of any other type leaves m_proxy null, and IsValidObject would then
            // throw NullReferenceException.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy;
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
            get { return getProxyAsDuctFittingAndAccessoryPressureDropUIDataProxy().IsValidObject; }
        }

        internal Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy getProxy()
        {
            // The field already has this type, so both this method and the one below return
            // m_proxy itself.
            return m_proxy as Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy;
        }

        internal Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy getProxyAsDuctFittingAndAccessoryPressureDropUIDataProxy()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy;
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
            // Stops the runtime from finalizing this object once the proxy has been released.
            GC.SuppressFinalize(this);
        }
    }
}
