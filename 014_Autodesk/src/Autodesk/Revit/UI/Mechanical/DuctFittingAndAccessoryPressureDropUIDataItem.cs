/*
 * Wraps the proxy for duct fitting and accessory pressure drop UI data items and ties the proxy's
 * lifetime to this object. Disposal runs Dispose(true), then __ManagedObject, then
 * ReleaseUnmanagedResources(true), which disposes the proxy when one is held. Dispose(false) goes
 * through __ManagedObjectDtor and releases nothing.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI.Mechanical
{
    public class DuctFittingAndAccessoryPressureDropUIDataItem : System.IDisposable
    {
        internal Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy m_proxy;

        internal DuctFittingAndAccessoryPressureDropUIDataItem(object proxy)
        {
            // The as cast gives null for an argument of another type, and nothing here rejects
            // that case.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy;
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
            // Marshalled as a single byte. The value is read from the proxy on each access and is
            // not cached.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return getProxyAsDuctFittingAndAccessoryPressureDropUIDataItemProxy().IsValidObject; }
        }

        internal Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy getProxy()
        {
            return m_proxy as Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy;
        }

        internal Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy getProxyAsDuctFittingAndAccessoryPressureDropUIDataItemProxy()
        {
            // Both accessors return the same m_proxy reference, because the casts are to the
            // field's own type.
            return getProxy() as Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy;
        }

        /// <summary>
        /// The disposing flag picks which helper runs, and only the true case reaches the proxy.
        /// </summary>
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
            GC.SuppressFinalize(this);
        }
    }
}
