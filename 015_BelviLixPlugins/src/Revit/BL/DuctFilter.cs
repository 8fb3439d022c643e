/*
 * Selection filter that accepts only elements in the duct curves category and rejects every
 * sub-element reference.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;

namespace BelviLix.Plugins.Revit.BL
{
    public class DuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element e)
        {
            return (e.Category != null && e.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_DuctCurves));
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            return false;
        }
    }
}
