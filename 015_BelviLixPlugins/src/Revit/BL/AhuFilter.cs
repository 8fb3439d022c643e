/*
 * Selection filter for Revit picks that accepts only elements in the Mechanical Equipment category
 * and rejects every sub-element reference.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;

namespace BelviLix.Plugins.Revit.BL
{
    public class AhuFilter : ISelectionFilter
    {
        public bool AllowElement(Element e)
        {
            return (e.Category != null && e.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_MechanicalEquipment));
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            return false;
        }
    }
}
