using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This class wraps the file open dialog.
    /// </summary>
    public class FileOpenDialog : FileDialog
    {
        /// <summary>
        /// Converts the proxy to FileOpenDialogProxy before the base class sees it; any other type
        /// reaches the base as null.
        /// </summary>
        internal FileOpenDialog(object proxy)
            : base(proxy as Autodesk.Revit.Proxy.UI.FileOpenDialogProxy)
        {
        }

        /// <summary>
        /// Create the instance of this class.
        /// </summary>
        /// <param name="filter">The file filter string.</param>
        public FileOpenDialog(string filter)
            : base(Module1.CreateFileOpenDialogProxy(filter))
        {
        }

        /// <summary>
        /// Returns null if the stored proxy is a plain FileDialogProxy and not the open-dialog
        /// type.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FileOpenDialogProxy getProxyAsFileOpenDialogProxy()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.FileOpenDialogProxy;
        }
    }
}
