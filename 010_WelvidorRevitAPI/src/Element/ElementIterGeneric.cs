using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Element
{
	/// <summary>
	/// Generic app class that encapsulates functionality to iterate over element collectors.
	/// </summary>
	public static partial class ElementIterGeneric
	{
		#region Elements / ElementTypes of type T

		/// <summary>
		/// Get all elements of a particular type.
		/// </summary>
		public static List<T> Elements<T> (this Document document)
			where T : global::Autodesk.Revit.DB.Element
		{
			// The collector keeps only elements whose class is T, so each cast below holds; an
			// empty list comes back when the document has none.
			FilteredElementCollector collector = ElementsCollector<T>(document);
			IList<global::Autodesk.Revit.DB.Element> items = collector.ToElements();

			List<T> resultList = new List<T>();
			foreach (global::Autodesk.Revit.DB.Element item in items) {
				resultList.Add((T)item);
			}
			return resultList;
		}

		/// <summary>
		/// Get a filtered element collector over elements of some type.
		/// </summary>
		public static FilteredElementCollector ElementsCollector<T> (this Document document)
			where T : global::Autodesk.Revit.DB.Element
		{
			FilteredElementCollector returnCollector = new FilteredElementCollector(document);
			// OfClass narrows the collector in place and returns it; classes that the Revit API
			// cannot filter by class make this call throw.
			returnCollector = returnCollector.OfClass(typeof(T));

			return returnCollector;
		}

		/// <summary>
		/// Get all element types of a particular type.
		/// </summary>
		public static List<T> ElementTypes<T> (this Document document)
			where T : global::Autodesk.Revit.DB.ElementType
		{
			FilteredElementCollector collector = ElementsCollector<T>(document);
			IList<global::Autodesk.Revit.DB.Element> items = collector.ToElements();

			List<T> resultList = new List<T>();
			foreach (global::Autodesk.Revit.DB.Element item in items) {
				resultList.Add((T)item);
			}
			return resultList;
		}

		/// <summary>
		/// Get all element types of a particular type.
		/// </summary>
		public static List<T> ElementTypes<T> (this Document document, BuiltInCategory category)
			where T : global::Autodesk.Revit.DB.ElementType
		{
			// ElementIter.ElementTypesCollector is taken to give a collector narrowed to the given
			// category; OfClass then narrows it further to T.
			FilteredElementCollector collector = ElementIter.ElementTypesCollector(document, category);
			collector = collector.OfClass(typeof(T));
			IList<global::Autodesk.Revit.DB.Element> items = collector.ToElements();

			List<T> resultList = new List<T>();
			foreach (global::Autodesk.Revit.DB.Element item in items) {
				resultList.Add((T)item);
			}
			return resultList;
		}

		/// <summary>
		/// Get the element types that match the specified element type name.
		/// </summary>
		public static List<T> ElementTypes<T> (this Document document, string elementTypeName)
			where T : global::Autodesk.Revit.DB.ElementType
		{
			// The explicit type filter keeps only element types, even though T is already
			// constrained to ElementType.
			ElementIsElementTypeFilter isTypeFilter = new ElementIsElementTypeFilter();

			FilteredElementCollector collector = ElementsCollector<T>(document);
			// WherePasses narrows the same collector it returns, so discarding the result still
			// applies the filter.
			collector.WherePasses(isTypeFilter);
			IList<global::Autodesk.Revit.DB.Element> items = collector.ToElements();

			List<T> resultList = new List<T>();
			foreach (global::Autodesk.Revit.DB.Element item in items) {
				T elementType = (T)item;
				// Names match case-insensitively by ordinal comparison, so several types can
				// match, and a null elementTypeName matches none.
				if (elementType.Name.Equals(elementTypeName, System.StringComparison.OrdinalIgnoreCase)) {
					resultList.Add(elementType);
				}
			}
			return resultList;
		}

		/// <summary>
		/// Get the element types of some element category that match the specified element type name.
		/// </summary>
		public static List<T> ElementTypes<T> (this Document document, BuiltInCategory category, string elementTypeName)
			where T : global::Autodesk.Revit.DB.ElementType
		{
			// This starts from the category and class filtered list and keeps those whose name
			// equals elementTypeName, ignoring case.
			List<T> items = ElementTypes<T>(document, category);

			List<T> resultList = new List<T>();
			foreach (T item in items) {
				if (item.Name.Equals(elementTypeName, System.StringComparison.OrdinalIgnoreCase)) {
					resultList.Add(item);
				}
			}
			return resultList;
		}

		/// <summary>
		/// Get the family symbols (aka family types, element types) of a particular family.
		/// </summary>
		public static List<T> FamilySymbols<T> (this Document document, BuiltInCategory category, string familyName)
			where T : global::Autodesk.Revit.DB.FamilySymbol
		{
			// The class filter is always FamilySymbol, not T, so when T is a subclass, the cast
			// below relies on the category holding only elements of that subclass.
			ElementClassFilter fsymFilter = new ElementClassFilter(typeof(FamilySymbol));

			FilteredElementCollector collector = new FilteredElementCollector(document);
			collector.OfCategory(category);
			collector.WherePasses(fsymFilter);
			IList<global::Autodesk.Revit.DB.Element> items = collector.ToElements();

			List<T> resultList = new List<T>();
			foreach (global::Autodesk.Revit.DB.Element item in items) {
				T fsymbol = (T)item;
				// The family name is compared ordinally ignoring case, so symbols from every
				// family in the category whose name matches are returned.
				if (fsymbol.Family.Name.Equals(familyName, System.StringComparison.OrdinalIgnoreCase)) {
					resultList.Add(fsymbol);
				}
			}
			return resultList;
		}

		/// <summary>
		/// Get an element of some type from the document by its element id.
		/// </summary>
		public static T FetchElement<T> (this Document document, int id)
			where T : global::Autodesk.Revit.DB.Element
		{
			// The int id is wrapped in an ElementId and passed to the FetchElement overload that
			// takes an ElementId.
			return document.FetchElement<T>(new ElementId(id));
		}

		#endregion
	}
}
