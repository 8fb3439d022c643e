/*
 * Lets a pick be limited by the element and by the reference chosen at a point.
 */
namespace Autodesk.Revit.UI.Selection
{
    public interface ISelectionFilter
    {
        /// <summary>
        /// Each filter answer is marshalled as a one-byte bool across the native boundary.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool AllowElement(Autodesk.Revit.DB.Element elem);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position);
    }
}
