/*
 * Lets a command pick one element in the active view, optionally limited to a set of built-in
 * categories. The class is itself the ISelectionFilter handed to PickObject, so Revit asks
 * AllowElement about each candidate, and an empty category list accepts every element.
 * selectElement refuses internal views, clears the current selection, waits for one pick and adds
 * the picked element to the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Welvidor.RevitAPI.Common;


namespace Welvidor.RevitCommonUtils
{
    public class CSelection : ISelectionFilter, IDisposable
    {
        //-------------------------------------------------------------
        #region Private Fields

        private UIDocument m_activeDoc;
        /// <summary>
        /// Lists the categories an element must belong to, and an empty list means no restriction.
        /// It is filled only through addFilter, which appends without removing duplicates.
        /// </summary>
        private readonly List<BuiltInCategory> m_validCategories = new List<BuiltInCategory>();
        #endregion
        //-------------------------------------------------------------
        public CSelection(UIDocument activeDocument)
        {
            m_activeDoc = activeDocument;
            m_validCategories.Clear();
        }
        //-------------------------------------------------------------
        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        //-------------------------------------------------------------
        #region ISelectionFilter Members

        public virtual bool AllowElement(Element element)
        {
            bool rc = true; //validate against the filter

            // Example: after addFilter(BuiltInCategory.OST_Doors), an element passes only when its
            // Category.Id.IntegerValue equals the integer value of OST_Doors.
            if (m_validCategories.Count != 0)
            {
                // Looks the element up by its built-in category id. Elements whose Category is
                // null are rejected.
                if (element.Category == null || !m_validCategories.Contains((BuiltInCategory) element.Category.Id.IntegerValue))
                {
                    rc = false;
                }
            }
            
            return rc;
        }

        public virtual bool AllowReference(Reference refer, XYZ point)
        {
            bool rc = true;  //don't allow/deny references and always accept them
            return rc;
        }
        #endregion
        //-------------------------------------------------------------
        public Element selectElement(string statusBarTip)
        {
            Element rc = null;
            Reference r = null;

            //selection is invalid if no view is active
            if (m_activeDoc.ActiveView.ViewType == ViewType.Internal)
            {
                // An active view of type Internal cannot be picked in, so the user is told and
                // null is returned before the selection is touched.
                MessageBox.Show("Select the active view first and try again","Select object",MessageBoxButtons.OK);
                return null;
            }

            // The selection is cleared before picking, so after a pick it holds the element added
            // below.
            SelectionExtension.ClearSelection(m_activeDoc.Selection);
            
            //Start the selection...
            try
            {
                // Passing this object as the filter makes Revit consult AllowElement and
                // AllowReference while the user hovers and picks.
                r = m_activeDoc.Selection.PickObject(ObjectType.Element, this, statusBarTip);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // here user presses ESC to cancel the selection.
                return null;
            }
            
            // Turns the picked reference back into its element in the same document.
            rc = m_activeDoc.Document.GetElement(r);

            if (rc != null)
            {
                SelectionExtension.AddToSelection(m_activeDoc.Selection, rc);
            }
           
            return rc;
        }
        //-------------------------------------------------------------
        public void addFilter(List<BuiltInCategory> categories)
        {
            // Appends every given category, so repeated calls extend the filter rather than
            // replace it.
            foreach (BuiltInCategory cat in categories)
            {
                m_validCategories.Add(cat);
            }
        }
        //-------------------------------------------------------------
        public void addFilter(BuiltInCategory cat)
        {
            m_validCategories.Add(cat);
        }
    }
}
