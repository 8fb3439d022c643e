using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// This class wraps the file save dialog.
    /// </summary>
    public class FileSaveDialog : FileDialog
    {
        /// <summary>
        /// Converts the proxy to FileSaveDialogProxy before the base class stores it; any other
        /// type reaches the base as null.
        /// </summary>
        internal FileSaveDialog(object proxy)
            : base(proxy as Autodesk.Revit.Proxy.UI.FileSaveDialogProxy)
        {
        }

        /// <summary>
        /// Create the instance of this class.
        /// </summary>
        /// <param name="filter">The file filter string.</param>
        public FileSaveDialog(string filter)
            : base(Module1.CreateFileSaveDialogProxy(filter))
        {
        }

        /// <summary>
        /// Returns null if the stored proxy is not the save-dialog type.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.FileSaveDialogProxy getProxyAsFileSaveDialogProxy()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.FileSaveDialogProxy;
        }
    }
}
