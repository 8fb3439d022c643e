using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.RevitAPI.Common
{
  using Element = Autodesk.Revit.DB.Element;

  /// <summary>
  /// Class extending Selection methods of Revit API
  /// </summary>
  public static class SelectionExtension
  {
    /// <summary>
    /// Add Revit Element (derived from Element) to the Selection object in Autodesk.Revit.UI
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="elem">Revit Element to be added into the Selection</param>
    public static void AddToSelection(this Selection sel, Element elem)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (elem == null)
        throw new ArgumentNullException("elem");

      sel.AddToSelection(elem.Id);
    }

    /// <summary>
    /// Add Revit ElementId of (derived from Element) to the Selection object in Autodesk.Revit.UI
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="eId">Revit ElementId to be added into the Selection</param>
    public static void AddToSelection(this Selection sel, ElementId eId)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (eId != null && eId.IntegerValue != Autodesk.Revit.DB.ElementId.InvalidElementId.IntegerValue)
      {
        var set = sel.GetElementIds();
        if (set == null)
          set = new List<Autodesk.Revit.DB.ElementId>();

        set.Add(eId);
        sel.SetElementIds(set);
      }
    }

    /// <summary>
    /// Add Revit Elements (derived from Element) as collection to the Selection object in Autodesk.Revit.UI
    /// </summary>
    /// <param name="sel">>Instance of Selection object</param>
    /// <param name="elements">Revit Element collection to be added into the Selection</param>
    public static void AddToSelection(this Selection sel, IEnumerable<Element> elements)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (elements == null)
        throw new ArgumentNullException("elements");

      foreach (var e in elements)
        sel.AddToSelection(e);
    }

    /// <summary>
    /// Add Revit ElementIds as collection to the Selection object in Autodesk.Revit.UI
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="ids">Revit Element Ids collection to be added into the Selection</param>
    public static void AddToSelection(this Selection sel, IEnumerable<ElementId> ids)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (ids == null)
        throw new ArgumentNullException("ids");

      foreach (var id in ids)
        sel.AddToSelection(id);
    }

    /// <summary>
    /// Add Revit ElementSet to the Selection object in Autodesk.Revit.UI
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="elementSet">Revit ElementSet collection to be added into the Selection</param>
    public static void AddToSelection(this Selection sel, ElementSet elementSet)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (elementSet == null)
        throw new ArgumentNullException("elementSet");

      foreach (Element item in elementSet)
        sel.AddToSelection(item);
    }

    /// <summary>
    /// Clear eany Revit objects from current Selection
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    public static void ClearSelection(this Selection sel)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      sel.SetElementIds(new List<Autodesk.Revit.DB.ElementId>());
    }

    /// <summary>
    /// Count number of Revit Elements in Selection object in Autodesk.Revit.UI
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <returns>Number of elements in selection</returns>
    public static int Count(this Selection sel)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      ICollection<Autodesk.Revit.DB.ElementId> elements = sel.GetElementIds();

      if (elements == null)
        return 0;
      else
        return elements.Count;
    }

    /// <summary>
    /// Eveluates current selection passing result into a List of Revit API Autodesk.Revit.DB.Element
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="doc">Active document in Revit API</param>
    /// <returns>List - might be empty - of Revit API Autodesk.Revit.DB.Element</returns>
    public static List<Element> SelectionElements(this Selection sel, Document doc)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (doc == null)
        throw new ArgumentNullException("doc");

      var selectedElements = sel.GetElementIds().Select(id => doc.GetElement(id));

      return new List<Element>(selectedElements);
    }

    /// <summary>
    /// Eveluates current selection passing result into a ElementSet of Revit API Autodesk.Revit.DB.Element
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="doc">Active document in Revit API</param>
    /// <returns>List - might be empty - of Revit API Autodesk.Revit.DB.Element</returns>
    public static ElementSet SelectionElementSet(this Selection sel, Document doc)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (doc == null)
        throw new ArgumentNullException("doc");

      ElementSet eSet = new ElementSet();

      foreach (var item in sel.GetElementIds())
        eSet.Insert(doc.GetElement(item));

      return eSet;
    }

    /// <summary>
    /// Check if a Revit Element based on ElementId is present in Selection
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="elem">Revit API Element</param>
    /// <returns>Boolean value indcating whether Element is/isn't present in Selection</returns>
    public static bool SelectionContains(this Selection sel, Element elem)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (elem == null)
        throw new ArgumentNullException("elem");

      return sel.GetElementIds().Any(id => elem.Id.IntegerValue.Equals(id.IntegerValue));
    }

    /// <summary>
    /// Check if a Revit Element based on ElementId is present in Selection
    /// </summary>
    /// <param name="sel">Instance of Selection object</param>
    /// <param name="eId">Revit API ElementId</param>
    /// <returns>Boolean value indcating whether given Element Id is/isn't present in Selection</returns>
    public static bool SelectionContains(this Selection sel, ElementId eId)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (eId == null)
        throw new ArgumentNullException("eId");

      return sel.GetElementIds().Any(id => eId.IntegerValue.Equals(id.IntegerValue));
    }

    /// <summary>
    /// Sets given element as new selection, disregarding any previous selection in document instance present.
    /// </summary>
    /// <param name="sel">Instance of Revit API selection</param>
    /// <param name="elem">Revit API element instance to be set as new selection</param>
    public static void SetSelection(this Selection sel, Element elem)
    {
      if (elem == null)
        throw new ArgumentNullException("elem");

      sel.SetSelection(elem.Id);
    }

    /// <summary>
    /// Sets given ElementId as new selment, disregarding any existing selection in document instance present.
    /// </summary>
    /// <param name="sel">Instance of Revit API selection</param>
    /// <param name="eId">Revit API element id instance to be set as new selection</param>
    public static void SetSelection(this Selection sel, ElementId eId)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (eId == null)
        throw new ArgumentNullException("eId");
      
      List<Autodesk.Revit.DB.ElementId> ids = new List<Autodesk.Revit.DB.ElementId>();

      ids.Add(eId);

      sel.SetElementIds(ids);
    }

    /// <summary>
    /// Adds collection of Reivt elements to Autodesk.Revit.UI Selection in Revit API 
    /// disregarding any existing selection present in the moment of execution.
    /// </summary>
    /// <param name="sel">Instance of Revit API selection</param>
    /// <param name="elements">Collection of Revit elements to be set as Revit API Selection replacing/resetting any previous selection</param>
    public static void SetSelection(this Selection sel, IEnumerable<Element> elements)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (elements == null)
        throw new ArgumentNullException("elements");

      var selectedIds = elements.Select(elem => elem.Id);

      sel.SetSelection(selectedIds);
    }

    /// <summary>
    /// Sets given ElementIds as new selection, disregarding any existing selection in document instance present.
    /// </summary>
    /// <param name="sel">Instance of Revit API selection</param>
    /// <param name="ids">Revit API element ids instance to be set as new selection</param>
    public static void SetSelection(this Selection sel, IEnumerable<ElementId> ids)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (ids == null)
        throw new ArgumentNullException("ids");

      sel.SetElementIds(ids.ToList());
    }

    /// <summary>
    /// Sets given references as new selection, disregarding any existing selection in document instance present.
    /// </summary>
    /// <param name="sel">Instance of Revit API selection</param>
    /// <param name="refs">Revit API element ids instance to be set as new selection</param>
    public static void SetSelection(this Selection sel, IEnumerable<Autodesk.Revit.DB.Reference> refs)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (refs == null)
        throw new ArgumentNullException("refs");
      
      var selectedIds = refs.Select(reference => reference.ElementId);

      sel.SetSelection(selectedIds);
    }

    /// <summary>
    /// Adds Autodesk.Revit.DB.ElementSet to Autodesk.Revit.UI Selection in Revit API 
    /// disregarding any existing selection present in the moment of execution.
    /// </summary>
    /// <param name="sel">Instance of Revit API selection</param>
    /// <param name="elementSet">Revit API element ids instance to be set as new selection</param>
    public static void SetSelection(this Selection sel, ElementSet elementSet)
    {
      if (sel == null)
        throw new ArgumentNullException("sel");

      if (elementSet == null)
        throw new ArgumentNullException("elementSet");

      var idsSet = elementSet.Cast<Element>().Select(elem => elem.Id);

      sel.SetSelection(idsSet);
    }
  }
}
