using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This class wraps the filter dialog with options to change the view's filters.
    /// </summary>
    public class FilterDialog : IDisposable
    {
        /// <summary>
        /// Assigned by whichever constructor runs; the public constructors store whatever the
        /// factory call returns.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FilterDialogProxy m_proxy;

        internal FilterDialog(object proxy)
        {
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.FilterDialogProxy;
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="doc">The view's parent document.</param>
        /// <param name="name">The name of the filter to select when the dialog appears.</param>
        public FilterDialog(Autodesk.Revit.DB.Document doc, string name)
        {
            // The named filter is only preselected; the dialog is built for the document's view
            // filters.
            m_proxy = Module1.CreateFilterDialogProxy(doc, name);
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="doc">The view's parent document.</param>
        /// <param name="filterToSelect">The id of the filter to select when the dialog appears.</param>
        public FilterDialog(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId filterToSelect)
        {
            // Selects by element id rather than by name; otherwise it builds the same dialog as
            // the name overload.
            m_proxy = Module1.CreateFilterDialogProxy(doc, filterToSelect);
        }

        private void __ManagedObject() { ReleaseUnmanagedResources(true); }
        private void __ManagedObjectDtor() { ReleaseUnmanagedResources(false); }

        /// <summary>
        /// Only the disposing path releases the proxy; the finalizer path leaves managed references
        /// untouched.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // A direct cast to IDisposable throws if the proxy type lacks it; the null check
                // covers only the case where the factory returned null.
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
            get { return getProxyAsFilterDialogProxy().IsValidObject; }
        }

        internal Autodesk.Revit.Proxy.UI.FilterDialogProxy getProxy()
        {
            return m_proxy;
        }

        internal Autodesk.Revit.Proxy.UI.FilterDialogProxy getProxyAsFilterDialogProxy()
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
            // Prevents the finalizer from running after the proxy has been released.
            GC.SuppressFinalize(this);
        }
    }
}
