/*
 * Base wrapper for a file dialog proxy; FileOpenDialog and FileSaveDialog derive from it and hand
 * their proxies to its constructor. Disposing the wrapper disposes the proxy through
 * Dispose(true), __ManagedObject and ReleaseUnmanagedResources(true).
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This class wraps the file dialog.
    /// </summary>
    public class FileDialog : IDisposable
    {
        internal Autodesk.Revit.Proxy.UI.FileDialogProxy m_proxy;

        internal FileDialog(object proxy)
        {
            // A derived class's proxy is kept only if it is also a FileDialogProxy; otherwise
            // m_proxy is null.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FileDialogProxy;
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
            [return: MarshalAs(UnmanagedType.U1)]
            get { return getProxyAsFileDialogProxy().IsValidObject; }
        }

        /// <summary>
        /// Derived classes reach the shared proxy through this method and recast it to their own
        /// proxy type.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FileDialogProxy getProxy()
        {
            return m_proxy;
        }

        internal Autodesk.Revit.Proxy.UI.FileDialogProxy getProxyAsFileDialogProxy()
        {
            return getProxy();
        }

        /// <summary>
        /// Only the disposing branch leads to the proxy being released. The other branch reaches
        /// ReleaseUnmanagedResources(false), which does nothing.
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
