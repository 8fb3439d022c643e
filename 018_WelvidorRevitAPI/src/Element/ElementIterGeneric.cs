using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvidor.RevitAPI.Element
{
  using DB = Autodesk.Revit.DB;

  /// <summary>
  /// Сlass extension providing generic access to element collections
  /// via tags Elements, ElementTypes or Instances
  /// </summary>
  public static partial class ElementIterGeneric
  {
    /// <summary>
    /// Additional generic Elements method using generic types
    /// to enumerate element instances by class  
    /// </summary>
    /// <typeparam name="T">Any type</typeparam>
    /// <param name="document">Revit document</param>
    /// <returns>Instances of element of given type</returns>
    public static List<T> Elements<T>(this Document document)
      where T : DB.Element
    {
      var rawCollection = document.ElementsCollector<T>().ToElements();
      var list = new List<T>();

      foreach (var item in rawCollection)
        list.Add((T)item);

      return list;
    }

    /// <summary>
    /// Additional generic method to create FilteredElementCollector with set filter to class
    /// </summary>
    /// <typeparam name="T">Any element type</typeparam>
    /// <param name="document">Revit document</param>
    /// <returns>Default FilteredElementCollector with CLASS added as filter</returns>
    public static FilteredElementCollector ElementsCollector<T>(this Document document)
      where T : DB.Element
    {
      var coll = new FilteredElementCollector(document);
      return coll.OfClass(typeof(T));
    }

    /// <summary>
    /// Enumeration of element types defined by type T
    /// </summary>
    /// <typeparam name="T">Any ElementType</typeparam>
    /// <param name="document">Revit document</param>
    /// <returns>List of element types of defined type</returns>
    public static List<T> ElementTypes<T>(this Document document) 
      where T: DB.ElementType
    {
      var rawCollection = document.ElementsCollector<T>().ToElements();

      var list = new List<T>();

      foreach (var item in rawCollection)
        list.Add((T)item);

      return list;
    }

    /// <summary>
    /// Collecting ElementTypes of templated type from category
    /// </summary>
    /// <typeparam name="T">Templated type</typeparam>
    /// <param name="document">Open document</param>
    /// <returns>List of element types of defined class from defined category</returns>
    public static List<T> ElementTypes<T>(this Document document, BuiltInCategory category) where T: ElementType
    {
      IList<DB.Element> rawCollection = ElementIter.ElementTypesCollector(document, category).OfClass(typeof(T)).ToElements();

      List<T> list = new List<T>();

      foreach (var item in rawCollection)
        list.Add((T)item);

      return list;
    }

    /// <summary>
    /// Compile set of elements of defined type Templated type from category
    /// </summary>
    /// <typeparam name="T">Templated type</typeparam>
    /// <param name="document">Open document</param>
    /// <returns>List of elements of defined class from defined category</returns>
    public static List<T> Elements<T>(this Document document, BuiltInCategory category)
      where T: DB.Element
    {
      ElementClassFilter classType = new ElementClassFilter(typeof(T));
      var collector = new FilteredElementCollector(document);
      collector.OfCategory(category);
      collector.WherePasses(classType);
      var rawElements = collector.ToElements();

      return rawElements.Cast<T>().ToList();
    }

    /// <summary>
    /// Collecting instances of templated type from category
    /// </summary>
    /// <typeparam name="T">Templated type</typeparam>
    /// <param name="document">Open document</param>
    /// <returns>List of instances of defined class from defined category</returns>
    public static List<T> Instances<T>(this Document document, BuiltInCategory category) where T: Autodesk.Revit.DB.Instance
    {
      ElementClassFilter classType = new ElementClassFilter(typeof(FamilyInstance).IsAssignableFrom(typeof(T)) ? typeof(FamilyInstance) : typeof(T));
      var collector = new FilteredElementCollector(document);
      collector.OfCategory(category);
      collector.WherePasses(classType);
      var rawCollection = collector.ToElements();

      var list = new List<T>();

      foreach (var item in rawCollection)
      {
        T elem = (T)item;
        list.Add(elem);
      }

      return list;
    }

    /// <summary>
    /// Collecting element types of templated type filitering them by designated type name
    /// </summary>
    /// <typeparam name="T">Templated type</typeparam>
    /// <param name="document">Open document</param>
    /// <param name="elementTypeName">Element type name (as in properties browser)</param>
    /// <returns>Enumerable of element types of defined class with defined type name</returns>
    public static List<T> ElementTypes<T>(this Document document, string elementTypeName) 
      where T: DB.ElementType
    {
      var typeFilter = new ElementIsElementTypeFilter();

      var collector = document.ElementsCollector<T>();
      collector.WherePasses(typeFilter);
      var rawCollection = collector.ToElements();

      var list = new List<T>();

      foreach (var item in rawCollection)
      {
        T elem = (T)item;

        if (elem.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
          list.Add(elem);
      }

      return list;
    }

    /// <summary>
    /// Collecting element types of templated type from category with designated type name
    /// </summary>
    /// <typeparam name="T">Templated type</typeparam>
    /// <param name="document">Open document</param>
    /// <param name="elementTypeName">Element type name (as in properties browser)</param>
    /// <returns>List of element types of defined class from defined category with defined type name</returns>
    public static List<T> ElementTypes<T>(this Document document, BuiltInCategory category, string elementTypeName) 
      where T: DB.ElementType
    {
      var rawCollection = document.ElementTypes<T>(category);

      var list = new List<T>();

      foreach (var item in rawCollection)
      {
        if (item.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
          list.Add(item);
      }

      return list;
    }

    /// <summary>
    /// List of element types of templated family from category with defined familyName
    /// </summary>
    /// <typeparam name="T">Templated type</typeparam>
    /// <param name="document">Open document</param>
    /// <param name="category">Target category</param>
    /// <param name="familyName">Name of the family</param>
    /// <returns>List of element types of defined class from defined category with defined type name</returns>
    public static List<T> FamilySymbols<T>(this Document document, BuiltInCategory category, string familyName) 
      where T: Autodesk.Revit.DB.FamilySymbol
    {
      ElementClassFilter classType = new ElementClassFilter(typeof(FamilySymbol));
      var collector = new FilteredElementCollector(document);
      collector.OfCategory(category);
      collector.WherePasses(classType);
      var rawCollection = collector.ToElements();

      var list = new List<T>();

      foreach (var item in rawCollection)
      {
        T elem = (T)item;

        if (elem.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
          list.Add(elem);
      }

      return list;
    }

    /// <summary>
    /// Generic fetch of elements with element id supplied as int
    /// </summary>
    /// <typeparam name="T">Revit element type</typeparam>
    /// <param name="document">Active document in Revit</param>
    /// <param name="id">Id value as int</param>
    /// <returns>Revit element</returns>
    public static T FetchElement<T>(this Document document, int id)
      where T : Autodesk.Revit.DB.Element
    {
      return document.FetchElement<T>(new ElementId(id));
    }

    /// <summary>
    /// Generic fetch of elements by element id; null where the element is missing or of another type
    /// </summary>
    public static T FetchElement<T>(this Document document, ElementId id)
      where T : Autodesk.Revit.DB.Element
    {
      return document.GetElement(id) as T;
    }
  }
}
