/*
 * Selection filters for Revit picks. DuctOrBendFilter accepts straight ducts and bend fittings,
 * and BendDuctFilter accepts bend fittings only. Both judge a fitting by the part-type parameter
 * of its family and refuse every reference.
 */
using MagiDefines;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;


namespace BelviLix.Plugins.Revit.BL
{
    /// <summary>
    /// Allows straight ducts and bend fittings only. Any other fitting, including one without a
    /// part-type parameter, is rejected. (DuctFilter allows straight ducts alone.)
    /// </summary>
    public class DuctOrBendFilter : ISelectionFilter
    {
        public bool AllowElement(Element e)
        {
            // An element without a category is rejected.
            if (e.Category == null)
                return false;
            BuiltInCategory category = (BuiltInCategory)e.Category.Id.IntegerValue;
            switch (category)
            {
                case BuiltInCategory.OST_DuctCurves: return true;

                case BuiltInCategory.OST_DuctFitting:
                {
                    // Every element in the duct fitting category is cast to FamilyInstance. The
                    // part type comes from the family, so all instances of one family are treated
                    // alike.
                    FamilyInstance fi = (FamilyInstance)e;
                    int typeId = 0;
                    Parameter param = fi.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
                    if (param != null)
						typeId = param.AsInteger();

					return (typeId == 5 /* Style: Bend */);
                }

                default: return false;
            }
        }

        public bool AllowReference(Reference r, XYZ p)
        {
            return false;
        }
    }

    /// <summary>
    /// Listing ISelectionFilter again maps the interface to the new AllowElement below, so Revit,
    /// which calls through the interface, sees only bends. Code that calls AllowElement through a
    /// DuctOrBendFilter reference still gets the base rule.
    /// </summary>
    public class BendDuctFilter : DuctOrBendFilter, ISelectionFilter
    {
        public new bool AllowElement(Element e)
        {
            if (e.Category == null)
                return false;
            BuiltInCategory category = (BuiltInCategory)e.Category.Id.IntegerValue;

            // Straight ducts fall through to false here, unlike in the base filter.
            if (category == BuiltInCategory.OST_DuctFitting)
            {
                FamilyInstance fi = (FamilyInstance)e;
                int typeId = 0;
                Parameter param = fi.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
                if (param != null)
					typeId = param.AsInteger();
				
				return (typeId == 5 /* Style: Bend */);
            }

            return false;
        }
    }
}
