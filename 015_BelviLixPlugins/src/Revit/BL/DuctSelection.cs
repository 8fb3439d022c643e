/*
 * Lets the user pick several ducts and returns them as elements. The list is empty when the active
 * view is internal or when picking is cancelled. Picking goes through DuctFilter; this class's own
 * filter methods, which accept any MEP curve and any reference, are not passed to the pick.
 */
using System.Collections.Generic;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace BelviLix.Plugins.Revit.BL
{
    public partial class DuctSelection : ISelectionFilter
    {
        /// <summary>
        /// Supplies the active view, the selection and the document for each SelectDucts call.
        /// </summary>
        Autodesk.Revit.UI.UIDocument activeDocument;

        public DuctSelection(Autodesk.Revit.UI.UIDocument activeDocument)
        {
            this.activeDocument = activeDocument;
        }

        public List<Element> SelectDucts(string statusBarTip)
        {
            List<Element> ductElements = new List<Element>();

            // An internal view gets a message and an empty list without any prompt.
            if (activeDocument.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.Internal)
            {
                System.Windows.MessageBox.Show("Select the active view first and try again.", "Select ducts", System.Windows.MessageBoxButton.OK);
                return ductElements;
            }

            IList<Reference> floorRefList;

            try
            {
                // DuctFilter limits picks to duct curves, which GetDataFromRevitObjects later
                // casts to MEPCurve.
                floorRefList = activeDocument.Selection.PickObjects(ObjectType.Element, new DuctFilter(), statusBarTip);
                foreach (Reference reference in floorRefList)
                {
                    Element element = activeDocument.Document.GetElement(reference);
                    ductElements.Add(element);
                }
            }
            catch (OperationCanceledException)
            {
                // Esc ends picking with this exception before any element is added, so the list is
                // empty. GetAirFlowsAndPressureDrops treats an empty list as a signal to stop.
                return ductElements;
            }

            return ductElements;
        }
        public bool AllowElement(Element element)
        {
            return element is MEPCurve;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return true;
        }
    }
}
