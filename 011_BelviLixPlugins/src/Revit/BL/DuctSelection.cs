/*
 * Lets the user pick ducts and bends in the active view and turns the picked references into
 * elements. Both methods refuse an Internal view type with a message box. Both also treat Esc as
 * an empty result, so callers can't tell a cancel from a refused view.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BelviLix.Plugins.Revit.BL;

namespace BelviLix.Plugins.Revit.BL
{
    /// <summary>
    /// The picks of ducts together with bends, and of one bend: the class's own AllowElement
    /// filter is not used by the pick methods, which pass DuctOrBendFilter or BendDuctFilter
    /// instead.
    /// </summary>
    public partial class DuctSelection
    {
        /// <summary>
        /// Returns the picked elements in the order Revit reports the references. On cancel or an
        /// internal view the list is empty, never null. The given text is shown as the status-bar
        /// prompt during the pick.
        /// </summary>
        public List<Element> SelectDuctsOrBends(string statusBarTip)
        {
            List<Element> elements = new List<Element>();

            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", "Select ducts", MessageBoxButton.OK);
                return elements;
            }
            else
            {
                IList<Reference> selectedElements;
                try
                {
                    // PickObjects throws OperationCanceledException when the user presses Esc,
                    // which the catch below turns into an empty result.
                    selectedElements = activeDocument.Selection.PickObjects(ObjectType.Element, new DuctOrBendFilter(), statusBarTip);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    /* When operation is cancelled, return empty list */
                    return elements;
                }

                foreach (Reference el in selectedElements)
                {
                    elements.Add(activeDocument.Document.GetElement(el));
                }
            }

            return elements;
        }

        /// <summary>
        /// Single-pick counterpart of SelectDuctsOrBends. Returns null on cancel or an internal
        /// view; otherwise it returns the one element the bend filter let through.
        /// </summary>
        public Element SelectBendDuct(string statusBarTip)
        {
            Element elem = null;

            if (activeDocument.ActiveView.ViewType == ViewType.Internal)
            {
                MessageBox.Show("Select the active view first and try again.", "Select bend duct", MessageBoxButton.OK);
                return elem;
            }
            else
            {
                Reference selectedElement;
                try
                {
                    selectedElement = activeDocument.Selection.PickObject(ObjectType.Element, new BendDuctFilter(), statusBarTip);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    /* When operation is cancelled, return null */
                    return elem;
                }
                elem = activeDocument.Document.GetElement(selectedElement);
            }

            return elem;
        }
    }
}
