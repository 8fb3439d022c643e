/*
 * Extension methods on a Revit Document that find elements, element types, families, MEP systems
 * and views. Most methods build one or more element filters (category, class, owner view, bounding
 * box, solid intersection), apply them to a new FilteredElementCollector and copy the result into
 * a fresh List. Some then narrow the list in memory by name, type id or system classification.
 * Name lookups compare with OrdinalIgnoreCase, except the two system-by-name lookups, which use
 * plain Equals and are case-sensitive. The search-circle methods run in two passes: a coarse
 * bounding-box query over an Outline from GeometryUtils, then an exact solid-intersection query
 * limited to the ids the first pass found.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Architecture;
using Welvidor.RevitAPI.Geometry;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// The class has no fields, so every call queries the document again and nothing is cached
    /// between calls. Many overloads share a name and differ only in parameter types;
    /// ElementInstances alone has eight. A new overload must stay distinguishable by argument list.
    /// For example, (ElementId, List&lt;Type&gt;) and (List&lt;BuiltInCategory&gt;, ElementId)
    /// differ only in parameter order.
    /// </summary>
    public static class ElementIter
    {

        /// <summary>
        /// Starts from every instance in the electrical circuit category and keeps only entries
        /// that are real ElectricalSystem objects with a CircuitNumber. The result can be shorter
        /// than the category count but never longer. It is empty when the document has no circuits.
        /// </summary>
        public static List<ElectricalSystem> ElectricalSystems(this Document document)
        {
            List<Autodesk.Revit.DB.Element> elems =
                document.ElementInstances(BuiltInCategory.OST_ElectricalCircuit);
            List<ElectricalSystem> electricalSystems = new List<ElectricalSystem>();
            ElectricalSystem ess;
            foreach (Autodesk.Revit.DB.Element e in elems)
            {
                ess = e as ElectricalSystem;

                // The as-cast yields null for any element in the circuit category that is not an
                // ElectricalSystem. Those elements and systems whose CircuitNumber is null are
                // both skipped, so callers can read CircuitNumber on every returned item without a
                // null check.
                if (ess != null && ess.CircuitNumber != null)
                {
                    electricalSystems.Add(ess);
                }
            }
            return electricalSystems;
        }


        /// <summary>
        /// Returns the instances of one category across the whole document, with no view
        /// restriction. The collector result is copied into a new List, so callers may add or
        /// remove entries freely without touching the collector.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document,
            BuiltInCategory category)
        {
            FilteredElementCollector tmpElementCollector = new FilteredElementCollector(document);
            // WhereElementIsNotElementType keeps type elements of the same category, such as
            // family symbols, out of the result. Only placed instances come back.
            tmpElementCollector.WhereElementIsNotElementType().WherePasses(
                new ElementCategoryFilter(category));
            return new List<Autodesk.Revit.DB.Element>(tmpElementCollector.ToElements());
        }

        /// <summary>
        /// This overload combines the category with an owner-view filter. It matches only elements
        /// whose owner view is viewId, which are view-specific elements. Model elements that are
        /// merely visible in that view are not matched. The list overload below behaves differently
        /// because it scopes the collector to the view instead.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document,
            BuiltInCategory category, ElementId viewId)
        {
            ElementCategoryFilter categoryFilter = new ElementCategoryFilter(category);
            ElementOwnerViewFilter viewFilter = new ElementOwnerViewFilter(viewId);
            // A LogicalAndFilter means an element must pass both the category test and the
            // owner-view test to be returned.
            LogicalAndFilter combinedFilter = new LogicalAndFilter(categoryFilter, viewFilter);

            FilteredElementCollector filter = new FilteredElementCollector(document);
            filter.WhereElementIsNotElementType();
            filter.WherePasses(combinedFilter);
            return new List<Autodesk.Revit.DB.Element>(filter.ToElements());
        }

        /// <summary>
        /// Each category becomes its own ElementCategoryFilter, and the filters are joined with OR.
        /// An element is returned once if its category is any of the listed ones, even when a
        /// category appears in the list more than once.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document,
            List<BuiltInCategory> categories)
        {
            List<ElementFilter> filters = new List<ElementFilter>();
            for (int i = 0; i < categories.Count; i++)
            {
                ElementCategoryFilter categoryFilter = new ElementCategoryFilter(categories[i]);
                filters.Add(categoryFilter);
            }
            // The OR filter is built from the list in order. Only types are excluded afterwards,
            // so the result mixes all listed categories in whatever order the collector yields
            // them.
            LogicalOrFilter combinedFilter = new LogicalOrFilter(filters);

            FilteredElementCollector filter = new FilteredElementCollector(document);
            filter.WhereElementIsNotElementType();
            filter.WherePasses(combinedFilter);

            return new List<Autodesk.Revit.DB.Element>(filter.ToElements());
        }

        /// <summary>
        /// Unlike the single-category overload with a view id, the view here scopes the collector
        /// itself, which covers elements visible in that view. Calling this with a one-item list
        /// can therefore return more elements than the single-category, owner-view overload for the
        /// same category and view.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document,
            List<BuiltInCategory> categories, ElementId viewId)
        {
            List<ElementFilter> filters = new List<ElementFilter>();
            for (int i = 0; i < categories.Count; i++)
            {
                ElementCategoryFilter categoryFilter = new ElementCategoryFilter(categories[i]);
                filters.Add(categoryFilter);
            }
            LogicalOrFilter combinedFilter = new LogicalOrFilter(filters);

            FilteredElementCollector filter = new FilteredElementCollector(document, viewId);
            filter.WhereElementIsNotElementType();
            filter.WherePasses(combinedFilter);

            return new List<Autodesk.Revit.DB.Element>(filter.ToElements());
        }

        /// <summary>
        /// Element classes rather than categories are joined with OR and scoped to the elements
        /// visible in viewId. For example, passing typeof(Wall) and typeof(FamilyInstance) returns
        /// every wall and every family instance shown in that view, excluding types.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document,
            ElementId viewId, List<Type> typeFilter)
        {
            List<ElementFilter> filters = new List<ElementFilter>();
            for (int i = 0; i < typeFilter.Count; i++)
            {
                // ElementClassFilter matches by the element's .NET class, so each Type in the list
                // must be a Revit element class that the filter accepts.
                filters.Add(new ElementClassFilter(typeFilter[i]));
            }
            LogicalOrFilter combinedFilter = new LogicalOrFilter(filters);

            FilteredElementCollector filter = new FilteredElementCollector(document, viewId);
            filter.WhereElementIsNotElementType();
            filter.WherePasses(combinedFilter);

            return new List<Autodesk.Revit.DB.Element>(filter.ToElements());
        }

        /// <summary>
        /// Use this function to fetch all elements in viewId
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document,
            ElementId viewId)
        {
            // No category or class filter is added, so every non-type element the view-scoped
            // collector yields is returned, whatever its category.
            FilteredElementCollector tmpElementCollector = new FilteredElementCollector(document, viewId);
            tmpElementCollector.WhereElementIsNotElementType(); //don't want to modify ElementTypes
            return new List<Autodesk.Revit.DB.Element>(tmpElementCollector.ToElements());
        }

        /// <summary>
        /// Returns elements whose bounding box contains the given point, searched across the whole
        /// document. Unlike the other ElementInstances overloads, this one adds no instance-only
        /// filter and no category filter.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document,
            XYZ point)
        {
            // The filter tests the point against each element's axis-aligned bounding box. An
            // element whose box encloses the point is returned even if its actual geometry does
            // not touch it.
            BoundingBoxContainsPointFilter filter = new BoundingBoxContainsPointFilter(point);
            FilteredElementCollector tmpElementCollector = new FilteredElementCollector(document);
            return new List<Autodesk.Revit.DB.Element>(
                tmpElementCollector.WherePasses(filter).ToElements());
        }

        /// <summary>
        /// Finds instances of one specific type. First the document is narrowed to the type's
        /// category and to FamilyInstance or HostObject classes, then each survivor's type id is
        /// compared in memory with elemType.Id. elemType.Category must be non-null, or reading its
        /// Id throws.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstances(this Document document, ElementType elemType)
        {
            List<ElementFilter> typeFilters = new List<ElementFilter>();
            typeFilters.Add(new ElementClassFilter(typeof(FamilyInstance)));
            typeFilters.Add(new ElementClassFilter(typeof(HostObject)));
            // Elements of other classes in the same category are dropped by this OR filter before
            // the type-id comparison is made, so such elements are never returned even if they use
            // elemType.
            LogicalOrFilter lof = new LogicalOrFilter(typeFilters);
            ElementCategoryFilter catFilter = new ElementCategoryFilter(elemType.Category.Id);
            LogicalAndFilter laf = new LogicalAndFilter(catFilter, lof);
            FilteredElementCollector typeFilteredFromProject = new FilteredElementCollector(document);
            typeFilteredFromProject.WherePasses(laf);
            IList<Autodesk.Revit.DB.Element> elementRawList = typeFilteredFromProject.ToElements();
            List<Autodesk.Revit.DB.Element> elementList = new List<Autodesk.Revit.DB.Element>();
            foreach (Autodesk.Revit.DB.Element elem in elementRawList)
            {
                // Get the element type immediately.
                ElementId typeId = elem.GetTypeId();
                // The ids are compared by IntegerValue rather than by reference, so two separate
                // ElementId objects with the same number count as a match.
                if (typeId != null && typeId.IntegerValue == elemType.Id.IntegerValue)
                {
                    elementList.Add(elem);
                }
            }
            return elementList;
        }

        /// <summary>
        /// Finds elements of one category inside a cylinder that starts at searchPoint and runs
        /// along searchDirection. A radius below 0.3 is rejected, so 0.3 passes and 0.29 throws. A
        /// depth of zero or less also throws. BuiltInCategory.INVALID disables the category
        /// restriction in both passes.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesInSearchCircle(this Document document, 
            XYZ searchPoint, double searchRadius_mm, XYZ searchDirection, double searchDepth_mm, BuiltInCategory category)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (searchPoint == null)
                throw new ArgumentNullException("searchPoint");
            if (searchDirection == null)
                throw new ArgumentNullException("searchDirection");
            if (searchRadius_mm < 0.3)
                throw new ArgumentException(
                    "Too small radius. Radius should be at least 0.3mm");
            if (searchDepth_mm <= 0)
                throw new ArgumentException(
                    "Search depth should be greater than zero");

            List<Autodesk.Revit.DB.Element> tmpElements = new List<Autodesk.Revit.DB.Element>();
            List<Autodesk.Revit.DB.Element> instances = new List<Autodesk.Revit.DB.Element>();

            // Only the point, direction and depth go into the coarse outline, so the width of the
            // first-pass box comes from GeometryUtils alone, independent of searchRadius_mm.
            Outline outline = GeometryUtils.CreateOutline(searchPoint, searchDirection,
                searchDepth_mm);
            if (outline == null)
            {
                // If no outline can be built, the search ends with an empty list and no query is
                // run.
                return tmpElements;
            }

            // This is the coarse pass: a bounding-box intersection query, which is cheap. With
            // INVALID it covers every category, and it returns nothing when the outline is empty.
            instances = document.ElementInstancesIntersecting(outline, category);
            // Zero candidates are returned as is; any other count goes through the cylinder test.
            if (instances.Count == 0)
            {
                // Returning here also avoids building the id-scoped collector below over an empty
                // id set, which the Revit collector does not accept.
                return instances;
            }

            // The ids found in the first pass become the only elements the exact second pass looks
            // at. Elements outside the coarse box are never tested against the cylinder.
            List<ElementId> elemIds = instances.Select(elem => elem.Id).ToList();
            Solid searchSolid = GeometryUtils.CreateCylinder(searchPoint,
                searchRadius_mm, searchDirection, searchDepth_mm);
            // A null solid ends the search with an empty list even though the first pass found
            // candidates.
            if (searchSolid == null)
            {
                // With one or more candidates, the cylinder is built and a second, exact
                // solid-intersection pass runs only over the ids found by the outline pass.
                return tmpElements;
            }

            // Restricting this collector to the candidate ids keeps the expensive
            // solid-intersection test to the few elements the outline pass let through.
            FilteredElementCollector elementsInsideSearchCircle = new FilteredElementCollector(document, elemIds);
            // INVALID skips OfCategory here, matching the first pass, which also treated INVALID
            // as all categories. With a real category, OfCategory is applied again before the
            // solid test.
            if (category == BuiltInCategory.INVALID)
            {
                elementsInsideSearchCircle.WherePasses(new ElementIntersectsSolidFilter(searchSolid));
            }
            else
            {
                elementsInsideSearchCircle.OfCategory(category)
                    .WherePasses(new ElementIntersectsSolidFilter(searchSolid));
            }
            // tmpElements is still empty at this point, so the result holds exactly the elements
            // that passed the solid filter.
            tmpElements.AddRange(elementsInsideSearchCircle.ToElements());
            return tmpElements;
        }

        /// <summary>
        /// A multi-category version of the search circle, with the same argument checks and the
        /// same two passes. The candidates come from one bounding-box query per category, and the
        /// exact pass ORs the categories together and ANDs them with the solid-intersection test.
        /// It also excludes element types.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesInSearchCircle(this Document document,
            XYZ searchPoint, double searchRadius_mm, XYZ searchDirection, double searchDepth_mm, List<BuiltInCategory> categories)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            if (searchPoint == null)
                throw new ArgumentNullException("searchPoint");
            if (searchDirection == null)
                throw new ArgumentNullException("searchDirection");
            if (searchRadius_mm < 0.3)
                throw new ArgumentException(
                    "Too small radius. Radius should be at least 0.3mm");
            if (searchDepth_mm <= 0)
                throw new ArgumentException(
                    "Search depth should be greater than zero");

            List<Autodesk.Revit.DB.Element> tmpElements = new List<Autodesk.Revit.DB.Element>();
            List<Autodesk.Revit.DB.Element> instances = new List<Autodesk.Revit.DB.Element>();

            Outline outline = GeometryUtils.CreateOutline(searchPoint, searchDirection,
                searchDepth_mm);
            if (outline == null)
            {
                return tmpElements;
            }

            // The list overload of ElementInstancesIntersecting queries each category separately
            // and concatenates the results. A category listed twice yields its elements twice,
            // which the Distinct call further down removes before the second pass.
            instances = document.ElementInstancesIntersecting(outline, categories);
            // As in the single-category overload, zero candidates are returned as is.
            if (instances.Count == 0)
            {
                return instances;
            }

            Solid searchSolid = GeometryUtils.CreateCylinder(searchPoint,
                searchRadius_mm, searchDirection, searchDepth_mm);
            // As in the single-category overload, a null cylinder gives an empty list even though
            // outline candidates exist.
            if (searchSolid == null)
            {
                return tmpElements;
            }
            
            // Rebuilds the category OR filter so that the exact pass keeps the same categories as
            // the coarse pass.
            List<ElementFilter> categoryFilters = new List<ElementFilter>();
            for (int i = 0; i < categories.Count; i++)
            {
                ElementCategoryFilter categoryFilter = new ElementCategoryFilter(categories[i]);
                categoryFilters.Add(categoryFilter);
            }
            LogicalOrFilter combinedFilter = new LogicalOrFilter(categoryFilters);
            // An element must belong to one of the listed categories and also intersect the
            // cylinder solid to pass.
            LogicalAndFilter finalFilter = new LogicalAndFilter(combinedFilter, new ElementIntersectsSolidFilter(searchSolid));


            // This pass collects only from the candidate ids found by the outline pass.
            FilteredElementCollector filter = new FilteredElementCollector(document,
                instances.Select(elem => elem.Id).Distinct().ToList());
            // This pass drops element types, which the single-category overload does not do in
            // either of its passes.
            filter.WhereElementIsNotElementType();
            filter.WherePasses(finalFilter);

            tmpElements.AddRange(filter.ToElements());
            return tmpElements;
        }

        /// <summary>
        /// Find elements that intersect bounding box. If category is INVALID then all categories are assumed.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="bb"></param>
        /// <param name="category">Category or INVALID which assumes all categories</param>
        /// <returns></returns>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(this Document document, BoundingBoxXYZ bb, BuiltInCategory category)
        {
            // Only bb.Min and bb.Max go into the Outline; the box's Transform is not applied. The
            // corners are therefore used exactly as stored in the BoundingBoxXYZ.
            Outline outline = new Outline(bb.Min, bb.Max);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
            FilteredElementCollector eleCollector = new FilteredElementCollector(document);

            if (category != BuiltInCategory.INVALID)
            {
                // OfCategory is applied before the bounding-box filter, so the box test runs only
                // over elements of that category.
                eleCollector.OfCategory(category).WherePasses(filter);
            }
            else
            {
                eleCollector.WherePasses(filter);
            }

            List<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>();
            elements.AddRange(eleCollector.ToElements());
            return elements;
        }

        /// <summary>
        /// Same query as the overload above, but the collector is scoped to view.Id. Only elements
        /// visible in that view are tested against the box. view must be non-null.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(this Document document, Autodesk.Revit.DB.View view, BoundingBoxXYZ bb, BuiltInCategory category)
        {
            Outline outline = new Outline(bb.Min, bb.Max);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
            // Scoping to the view is the only difference from the document-wide overload; category
            // handling, including INVALID meaning all categories, is the same.
            FilteredElementCollector eleCollector = new FilteredElementCollector(document, view.Id);

            if (category != BuiltInCategory.INVALID)
            {
                eleCollector.OfCategory(category).WherePasses(filter);
            }
            else
            {
                eleCollector.WherePasses(filter);
            }

            List<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>();
            elements.AddRange(eleCollector.ToElements());
            return elements;
        }

        /// <summary>
        /// Outline-based version used by the first search-circle pass. INVALID means all
        /// categories, as in the BoundingBoxXYZ overloads.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(this Document document, Outline outline, BuiltInCategory category)
        {
            List<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>();
            // An empty outline returns an empty list at once, so no filter is ever built from an
            // empty outline.
            if (outline.IsEmpty)
            {
                return elements;
            }

            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
            FilteredElementCollector eleCollector = new FilteredElementCollector(document);
            if (category != BuiltInCategory.INVALID)
            {
                eleCollector.OfCategory(category).WherePasses(filter);
            }
            else
            {
                eleCollector.WherePasses(filter);
            }

            elements.AddRange(eleCollector.ToElements());
            return elements;
        }

        /// <summary>
        /// Runs one bounding-box query per category and appends the results in list order. An empty
        /// category list gives an empty result, and a repeated category gives duplicate elements.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> ElementInstancesIntersecting(this Document document, Outline outline, List<BuiltInCategory> categories)
        {
            List<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>();
            if (outline.IsEmpty)
            {
                return elements;
            }

            // The same BoundingBoxIntersectsFilter object is reused for every category, but each
            // category gets its own collector.
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
            foreach (BuiltInCategory category in categories)
            {
                FilteredElementCollector eleCollector = new FilteredElementCollector(document);
                eleCollector.OfCategory(category).WherePasses(filter);
                elements.AddRange(eleCollector.ToElements());
            }
            return elements;
        }

        /// <summary>
        /// Unlike ElementInstances(category), this returns both types and instances of the
        /// category, because no instance or type filter is applied.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> Elements(this Document document,
                    BuiltInCategory category)
        {
            FilteredElementCollector tmpElementCollector = new FilteredElementCollector(document);
            tmpElementCollector.OfCategory(category);
            return new List<Autodesk.Revit.DB.Element>(tmpElementCollector.ToElements());
        }

        /// <summary>
        /// Scans every element type in the document, whatever its category, and keeps those whose
        /// name matches while ignoring case. For example, "Generic - 200mm" matches "GENERIC -
        /// 200MM". Several types in different categories can share a name, so the list may hold
        /// more than one entry.
        /// </summary>
        public static List<ElementType> ElementTypes(this Document document,
            string elementTypeName)
        {
            ElementIsElementTypeFilter elemTypefilter = new ElementIsElementTypeFilter();
            FilteredElementCollector viewFamilyTypeCollector = new FilteredElementCollector(document);
            viewFamilyTypeCollector.WherePasses(elemTypefilter);
            IList<Autodesk.Revit.DB.Element> viewFamilyTypeElements = viewFamilyTypeCollector.ToElements();
            List<ElementType> elementsOfNam = new List<ElementType>();
            foreach (Autodesk.Revit.DB.Element tmpElem in viewFamilyTypeElements)
            {
                // The cast is direct because ElementIsElementTypeFilter lets only element types
                // through.
                ElementType elemType = (ElementType)tmpElem;
                if (elemType.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    elementsOfNam.Add(elemType);
                }
            }
            return elementsOfNam;
        }

        /// <summary>
        /// Materialises the collector from ElementTypesCollector and casts each entry to
        /// ElementType. The result is every type in the category, in collector order.
        /// </summary>
        public static List<ElementType> ElementTypes(this Document document, BuiltInCategory category)
        {
            FilteredElementCollector etCollector = ElementTypesCollector(document, category);
            IList<Autodesk.Revit.DB.Element> viewFamilyTypeElements = etCollector.ToElements();
            List<ElementType> elemTypes = new List<ElementType>();
            foreach (Autodesk.Revit.DB.Element tmpElem in viewFamilyTypeElements)
            {
                elemTypes.Add((ElementType)tmpElem);
            }
            return elemTypes;
        }

        /// <summary>
        /// Examples: ElementTypes(typeof(WallType)), ElementTypes(typeof(FamilySymbol))
        /// </summary>
        /// <param name="document"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<ElementType> ElementTypes(this Document document, Type type)
        {
            // WhereElementIsElementType runs before OfClass. Passing typeof(WallType) therefore
            // returns every wall type, and passing typeof(FamilySymbol) returns every loadable
            // family type.
            FilteredElementCollector tmpElementCollector = new FilteredElementCollector(document);
            tmpElementCollector.WhereElementIsElementType().OfClass(type);
            IList<Autodesk.Revit.DB.Element> elementRawList = tmpElementCollector.ToElements();
            List<ElementType> elementOfclassList = new List<ElementType>();
            foreach (Autodesk.Revit.DB.Element elem in elementRawList)
            {
                elementOfclassList.Add((ElementType)elem);
            }
            return elementOfclassList;
        }

        /// <summary>
        /// Examples: ElementTypes(typeof(WallType), name), ElementTypes(typeof(FamilySymbol), name)
        /// </summary>
        /// <param name="document"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<ElementType> ElementTypes(this Document document, Type type, string elementTypeName)
        {
            // Filters the class overload's result by name while ignoring case. All matches are
            // returned, not just the first.
            List<ElementType> elementRawList = ElementTypes(document, type);
            List<ElementType> elementOfclassList = new List<ElementType>();
            foreach (ElementType elem in elementRawList)
            {
                if (elem.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    elementOfclassList.Add(elem);
                }
            }
            return elementOfclassList;
        }

        /// <summary>
        /// Returns elementtypes of specific category and name
        /// </summary>
        /// <param name="document"></param>
        /// <param name="category"></param>
        /// <param name="elementTypeName"></param>
        /// <returns></returns>
        public static List<ElementType> ElementTypes(this Document document, BuiltInCategory category, string elementTypeName)
        {
            // Filters the category overload's result by name while ignoring case. This is the path
            // MechanicalSystemType and PipingSystemType use to find system types by name.
            List<ElementType> elementRawList = ElementTypes(document, category);
            List<ElementType> elementOfclassList = new List<ElementType>();
            foreach (ElementType elem in elementRawList)
            {
                if (elem.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase))
                {
                    elementOfclassList.Add(elem);
                }
            }
            return elementOfclassList;
        }

        /// <summary>
        /// Returns the collector before it has run, so a caller can chain more filters such as
        /// OfClass before materialising. Each ToElements call on the returned collector runs the
        /// query.
        /// </summary>
        public static FilteredElementCollector ElementTypesCollector(this Document document,
            BuiltInCategory category)
        {
            FilteredElementCollector tmpElementCollector = new FilteredElementCollector(document);
            tmpElementCollector.WhereElementIsElementType().
                WherePasses(new ElementCategoryFilter(category));
            return tmpElementCollector;
        }

        /// <summary>
        /// Returns the first family symbol in the category whose type name and family name both
        /// match while ignoring case, or null if none does. When several symbols match, collector
        /// order decides which one is returned.
        /// </summary>
        public static FamilySymbol FamilySymbol(this Document document, BuiltInCategory category,
            string familyName, string elementTypeName)
        {
            ElementCategoryFilter cateFilter = new ElementCategoryFilter(category);
            ElementClassFilter typeFilter = new ElementClassFilter(typeof(FamilySymbol));
            // The category and FamilySymbol class filters are ANDed, so the cast to FamilySymbol
            // inside the loop is guaranteed to hold.
            LogicalAndFilter combinedFilter = new LogicalAndFilter(cateFilter, typeFilter);
            FilteredElementCollector viewFamilyTypeCollector = new FilteredElementCollector(document);
            viewFamilyTypeCollector.WherePasses(combinedFilter);
            IList<Autodesk.Revit.DB.Element> allFamilyTypeElements = viewFamilyTypeCollector.ToElements();
            foreach (Autodesk.Revit.DB.Element tmpElem in allFamilyTypeElements)
            {
                FamilySymbol fsbTmp = (FamilySymbol)tmpElem;
                if (fsbTmp.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase)
                        && fsbTmp.Family.Name.Equals(familyName,
                    StringComparison.OrdinalIgnoreCase))
                {
                    return fsbTmp;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the FamilySymbol (type) instance of the document.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="familyName"></param>
        /// <param name="elementTypeName"></param>
        /// <returns></returns>
        public static FamilySymbol FamilySymbol(this Document document, string familyName, string elementTypeName)
        {
            ElementClassFilter typeFilter = new ElementClassFilter(typeof(FamilySymbol));
            FilteredElementCollector viewFamilyTypeCollector = new FilteredElementCollector(document);
            viewFamilyTypeCollector.WherePasses(typeFilter);
            IList<Autodesk.Revit.DB.Element> allFamilyTypeElements = viewFamilyTypeCollector.ToElements();
            foreach (Autodesk.Revit.DB.Element tmpElem in allFamilyTypeElements)
            {
                FamilySymbol fsbTmp = (FamilySymbol)tmpElem;
                if (fsbTmp.Name.Equals(elementTypeName, StringComparison.OrdinalIgnoreCase)
                        && fsbTmp.Family.Name.Equals(familyName,
                    StringComparison.OrdinalIgnoreCase))
                {
                    return fsbTmp;
                }
            }
            return null;
        }
        
        /// <summary>
        /// FamilySymbolFilter passes the symbols that belong to familyId, and ANDing it with the
        /// category keeps only those in that category. A family whose symbols lie in another
        /// category gives an empty list.
        /// </summary>
        public static List<FamilySymbol> FamilySymbols(this Document document, BuiltInCategory category, ElementId familyId)
        {
            ElementCategoryFilter cateFilter = new ElementCategoryFilter(category);
            FamilySymbolFilter familyIdFilter = new FamilySymbolFilter(familyId);
            LogicalAndFilter combinedFilter = new LogicalAndFilter(cateFilter, familyIdFilter);
            FilteredElementCollector familySymbolCollector = new FilteredElementCollector(document);
            familySymbolCollector.WherePasses(combinedFilter);
            IList<Autodesk.Revit.DB.Element> symbols = familySymbolCollector.ToElements();
            List<FamilySymbol> familysymbols = new List<FamilySymbol>();
            foreach (Autodesk.Revit.DB.Element tmpElem in symbols)
            {
                FamilySymbol fsbTmp = (FamilySymbol)tmpElem;
                familysymbols.Add(fsbTmp);
            }
            return familysymbols;
        }

        /// <summary>
        /// document.Family(BuiltInCategory.OST_CurtainWallPanels, "test");
        /// </summary>
        /// <param name="document"></param>
        /// <param name="category"></param>
        /// <param name="familyName"></param>
        /// <returns></returns>
        public static Family Family(this Document document, BuiltInCategory category,
            string familyName)
        {
            // Gets the families used by the category's symbols, then returns the first one whose
            // name matches while ignoring case, or null.
            List<Family> allFamilyTypeElements = Families(document, category);
            foreach (Family family in allFamilyTypeElements)
            {
                if (family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    return family;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches every Family element in the document regardless of category, and returns the
        /// first whose name matches while ignoring case, or null.
        /// </summary>
        public static Family Family(this Document document, string familyName)
        {
            ElementClassFilter familyFilter = new ElementClassFilter(typeof(Family));
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(familyFilter);
            IList<Autodesk.Revit.DB.Element> families = collector.ToElements();
            foreach (Autodesk.Revit.DB.Element tmpElem in families)
            {
                if(tmpElem.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    return (Family)tmpElem;
                }
            }
            return null;
        }

        public static List<Family> Families(this Document document, BuiltInCategory category)
        {
            // Families are found through their symbols, so a family with no symbol in this
            // category does not appear.
            List<FamilySymbol> allFamilyTypeElements = document.ElementTypes<FamilySymbol>(category);
            // Keys are family names under the default comparer, which is case-sensitive. Families
            // are deduplicated by exact name, and the first symbol seen for each name supplies the
            // Family object.
            Dictionary<String, Family> familiesInCategory = new Dictionary<string, Family>();
            foreach (FamilySymbol fsbTmp in allFamilyTypeElements)
            {
                if (fsbTmp != null && !familiesInCategory.ContainsKey(fsbTmp.Family.Name))
                {
                    familiesInCategory.Add(fsbTmp.Family.Name, fsbTmp.Family);
                }
            }
            return new List<Family>(familiesInCategory.Values);
        }

        /// <summary>
        /// Returns every FamilyInstance in the category whose symbol belongs to a family with a
        /// matching name, ignoring case. Instances of different types in that family are all
        /// included.
        /// </summary>
        public static List<FamilyInstance> FamilyInstances(this Document document, BuiltInCategory category, string familyName)
        {
            ElementCategoryFilter familyCategoryFilter = new ElementCategoryFilter(category);
            ElementClassFilter elementTypeFilter = new ElementClassFilter(typeof(FamilyInstance));
            LogicalAndFilter combinedFilter = new LogicalAndFilter(familyCategoryFilter, elementTypeFilter);
            FilteredElementCollector instanceCollector = new FilteredElementCollector(document);
            instanceCollector.WherePasses(combinedFilter);
            IList<Autodesk.Revit.DB.Element> typeInstances = instanceCollector.ToElements();
            List<FamilyInstance> familyInstanceOfType = new List<FamilyInstance>();
            foreach (Autodesk.Revit.DB.Element tmpElem in typeInstances)
            {
                FamilyInstance familyInstance = (FamilyInstance)tmpElem;
                if (familyInstance.Symbol.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase))
                {
                    familyInstanceOfType.Add(familyInstance);
                }
            }
            return familyInstanceOfType;
        }

        /// <summary>
        /// Returns the first FamilyInstance in the category whose family name and type name both
        /// match while ignoring case, or null. Collector order decides which instance is returned
        /// when several match.
        /// </summary>
        public static FamilyInstance FamilyInstance(this Document document, BuiltInCategory category, string familyName, string typeName)
        {
            ElementCategoryFilter familyCategoryFilter = new ElementCategoryFilter(category);
            ElementClassFilter elementTypeFilter = new ElementClassFilter(typeof(FamilyInstance));
            LogicalAndFilter combinedFilter = new LogicalAndFilter(familyCategoryFilter, elementTypeFilter);
            FilteredElementCollector viewFamilyTypeCollector = new FilteredElementCollector(document);
            viewFamilyTypeCollector.WherePasses(combinedFilter);
            IList<Autodesk.Revit.DB.Element> allFamilyTypeElements = viewFamilyTypeCollector.ToElements();
            foreach (Autodesk.Revit.DB.Element tmpElem in allFamilyTypeElements)
            {
                FamilyInstance fsbTmp = (FamilyInstance)tmpElem;
                if (fsbTmp.Symbol.Family.Name.Equals(familyName, StringComparison.OrdinalIgnoreCase)
                        && fsbTmp.Symbol.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase))
                {
                    return fsbTmp;
                }
            }
            return null;
        }

        /// <summary>
        /// Lists the family's symbols, then for each one runs a FamilyInstanceFilter query in that
        /// symbol's category and returns the first instance found. Null comes back when the family
        /// has no symbols or no placed instances. Symbol order decides which instance wins.
        /// </summary>
        public static Autodesk.Revit.DB.Element FirstInstanceOfFamily(this Document document, Family fam)
        {
            FamilySymbolFilter filter = new FamilySymbolFilter(fam.Id);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(filter);
            IList<Autodesk.Revit.DB.Element> famSymbolIds = collector.ToElements();
            Autodesk.Revit.DB.Element firstFound = null;
            foreach (Autodesk.Revit.DB.Element sym in famSymbolIds)
            {
                collector = new FilteredElementCollector(document);
                // The symbol's category id is cast straight to BuiltInCategory, which relies on
                // the symbol being in a built-in category.
                collector.OfCategory((BuiltInCategory)sym.Category.Id.IntegerValue);
                collector.WherePasses(new FamilyInstanceFilter(document, sym.Id));
                firstFound = collector.FirstElement();
                if (firstFound != null)
                {
                    return firstFound;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same filters as ElementInstances(ElementType) but stops at the first element
        /// whose type id matches, returning null if none does. The same non-null Category
        /// requirement applies.
        /// </summary>
        public static Autodesk.Revit.DB.Element FirstInstanceOfType(this Document document, ElementType elemType)
        {
            List<ElementFilter> typeFilters = new List<ElementFilter>();
            typeFilters.Add(new ElementClassFilter(typeof(FamilyInstance)));
            typeFilters.Add(new ElementClassFilter(typeof(HostObject)));
            LogicalOrFilter lof = new LogicalOrFilter(typeFilters);
            ElementCategoryFilter catFilter = new ElementCategoryFilter(elemType.Category.Id);
            LogicalAndFilter laf = new LogicalAndFilter(catFilter, lof);
            FilteredElementCollector typeFilteredFromProject = new FilteredElementCollector(document);
            typeFilteredFromProject.WherePasses(laf);
            IList<Autodesk.Revit.DB.Element> elementRawList = typeFilteredFromProject.ToElements();
            foreach (Autodesk.Revit.DB.Element elem in elementRawList)
            {
                // Get the element type immediately.
                ElementId typeId = elem.GetTypeId();
                if (typeId != null && typeId.IntegerValue == elemType.Id.IntegerValue)
                {
                    return elem;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every MechanicalSystem in the document. The class filter already limits the
        /// results to that class, so each cast holds.
        /// </summary>
        public static List<MechanicalSystem> MechanicalSystems(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(MechanicalSystem)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<MechanicalSystem> mechSystems = new List<MechanicalSystem>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                MechanicalSystem msys = (MechanicalSystem)meSystems[i];
                if (msys != null)
                {
                    mechSystems.Add(msys);
                }
            }
            return mechSystems;	

        }

        /// <summary>
        /// Keeps the mechanical systems whose SystemType equals the given duct system type; all
        /// others are dropped.
        /// </summary>
        public static List<MechanicalSystem> MechanicalSystems(this Document document,
            DuctSystemType systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(MechanicalSystem)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<MechanicalSystem> mechSystems = new List<MechanicalSystem>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                MechanicalSystem msys = (MechanicalSystem)meSystems[i];
                if (msys.SystemType == systemClassification)
                {
                    mechSystems.Add(msys);
                }
            }
            return mechSystems;
        }

        /// <summary>
        /// Keeps the systems whose type id equals mechanicalSystemTypeId, comparing by
        /// IntegerValue.
        /// </summary>
        public static List<MechanicalSystem> MechanicalSystems(this Document document,
            ElementId mechanicalSystemTypeId)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(MechanicalSystem)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<MechanicalSystem> mechSystems = new List<MechanicalSystem>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                MechanicalSystem msys = (MechanicalSystem)meSystems[i];
                if (msys.GetTypeId().IntegerValue == mechanicalSystemTypeId.IntegerValue)
                {
                    mechSystems.Add(msys);
                }
            }
            return mechSystems;
        }

        /// <summary>
        /// Narrows to one duct system type, then matches the name with plain Equals, which is
        /// case-sensitive: "SA 1" does not match "sa 1". Returns the first match or null.
        /// </summary>
        public static MechanicalSystem MechanicalSystem(this Document document,
            DuctSystemType systemClassification, string sysName)
        {
            List<MechanicalSystem> mechSystems = MechanicalSystems(document, systemClassification);
            foreach (MechanicalSystem msys in mechSystems)
            {
                if (msys.Name.Equals(sysName))
                {
                    return msys;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the duct system category by name while ignoring case, then returns the first
        /// result that is a MechanicalSystemType. Returns null when the name matches no type or
        /// only types of another class.
        /// </summary>
        public static MechanicalSystemType MechanicalSystemType(this Document document, string systemTypeName)
        {
            List<ElementType> elementOfclassList = document.ElementTypes(BuiltInCategory.OST_DuctSystem, systemTypeName);
            foreach (ElementType elem in elementOfclassList)
            {
                MechanicalSystemType mst = elem as MechanicalSystemType;
                if (mst != null)
                {
                    return mst;
                }
            }
            return null;
        }

        /// <summary>
        /// UndefinedSystemClassification works as a wildcard here: passing it returns every
        /// mechanical system type, while any other value returns only the types with exactly that
        /// classification.
        /// </summary>
        public static List<MechanicalSystemType> MechanicalSystemTypes(this Document document, MEPSystemClassification systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(MechanicalSystemType)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<MechanicalSystemType> msysTypes = new List<MechanicalSystemType>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                MechanicalSystemType msys = (MechanicalSystemType)meSystems[i];
                if (msys.SystemClassification == systemClassification
                    || systemClassification == MEPSystemClassification.UndefinedSystemClassification)
                {
                    msysTypes.Add(msys);
                }
            }
            return msysTypes;
        }

        /// <summary>
        /// Returns every MechanicalSystemType in the document, with no classification filter.
        /// </summary>
        public static List<MechanicalSystemType> MechanicalSystemTypes(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(MechanicalSystemType)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<MechanicalSystemType> msysTypes = new List<MechanicalSystemType>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                MechanicalSystemType msys = (MechanicalSystemType)meSystems[i];
                msysTypes.Add(msys);
            }
            return msysTypes;
        }

        /// <summary>
        /// Gathers instances from a fixed set of MEP categories: duct and mechanical, pipe and
        /// plumbing, electrical and low-voltage devices including wire, and cable tray and conduit.
        /// The list goes to ElementInstances(List), which ORs the categories and excludes types, so
        /// each element appears once.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> MEPelementInstances(this Document document)
        {
            List<BuiltInCategory> categories = new List<BuiltInCategory>();

            categories.Add(BuiltInCategory.OST_DuctTerminal);
            categories.Add(BuiltInCategory.OST_MechanicalEquipment);
            categories.Add(BuiltInCategory.OST_DuctCurves);
            categories.Add(BuiltInCategory.OST_DuctFitting);
            categories.Add(BuiltInCategory.OST_DuctAccessory);

            categories.Add(BuiltInCategory.OST_PipeCurves);
            categories.Add(BuiltInCategory.OST_PipeFitting);
            categories.Add(BuiltInCategory.OST_PipeAccessory);
            categories.Add(BuiltInCategory.OST_MechanicalEquipment);
            categories.Add(BuiltInCategory.OST_PlumbingFixtures);
            categories.Add(BuiltInCategory.OST_Sprinklers);

            categories.Add(BuiltInCategory.OST_CommunicationDevices);
            categories.Add(BuiltInCategory.OST_DataDevices);
            categories.Add(BuiltInCategory.OST_ElectricalEquipment);
            categories.Add(BuiltInCategory.OST_ElectricalFixtures);
            categories.Add(BuiltInCategory.OST_FireAlarmDevices);
            categories.Add(BuiltInCategory.OST_LightingDevices);
            categories.Add(BuiltInCategory.OST_LightingFixtures);
            categories.Add(BuiltInCategory.OST_SecurityDevices);
            categories.Add(BuiltInCategory.OST_NurseCallDevices);
            categories.Add(BuiltInCategory.OST_TelephoneDevices);
            categories.Add(BuiltInCategory.OST_Wire);

            categories.Add(BuiltInCategory.OST_CableTray);
            categories.Add(BuiltInCategory.OST_CableTrayFitting);
            categories.Add(BuiltInCategory.OST_Conduit);
            categories.Add(BuiltInCategory.OST_ConduitFitting);

            return document.ElementInstances(categories);
        }
        
        /// <summary>
        /// Fetch ALL (VENT (VENTILATION) DUCT, PIPING, or ELECTRICAL) SYSTEMS in document.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="ventilationSystems"></param>
        /// <param name="pipingSystems"></param>
        /// <param name="electricalSystems"></param>
        public static void MEPSystems(this Document document, List<MechanicalSystem> ventilationSystems,
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> pipingSystems, List<ElectricalSystem> electricalSystems)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(MEPSystem)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            for (int i = 0; i < meSystems.Count; i++)
            {
                ElectricalSystem es = null;
                Autodesk.Revit.DB.Plumbing.PipingSystem pipingSystem = null;
                MechanicalSystem msys = null;
                // The casts run as a cascade: mechanical first, then piping only if that failed,
                // then electrical only if both failed. Each system lands in at most one list, and
                // MEPSystem subclasses of any other kind are silently dropped.
                msys = meSystems[i] as MechanicalSystem;
                if (msys == null)
                {
                    pipingSystem = meSystems[i] as Autodesk.Revit.DB.Plumbing.PipingSystem;
                    if (pipingSystem == null)
                    {
                        es = meSystems[i] as ElectricalSystem;
                    }
                }
                if (msys != null)
                {
                    ventilationSystems.Add(msys);
                }
                if (pipingSystem != null)
                {
                    pipingSystems.Add(pipingSystem);
                }
                if (es != null)
                {
                    electricalSystems.Add(es);
                }
            }
        }
        

        /// <summary>
        /// Collects every PipingSystem in the document. The class filter already guarantees that
        /// each cast holds.
        /// </summary>
        public static List<Autodesk.Revit.DB.Plumbing.PipingSystem> PipingSystems(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> pipingSystems =
                new List<Autodesk.Revit.DB.Plumbing.PipingSystem>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystem psys = (Autodesk.Revit.DB.Plumbing.PipingSystem)meSystems[i];
                if (psys != null)
                {
                    pipingSystems.Add(psys);
                }
            }
            return pipingSystems;

        }

        /// <summary>
        /// Keeps the piping systems whose SystemType equals the given pipe system type; all others
        /// are dropped.
        /// </summary>
        public static List<Autodesk.Revit.DB.Plumbing.PipingSystem> PipingSystems(this Document document,
            PipeSystemType systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> pipingSystems =
                new List<Autodesk.Revit.DB.Plumbing.PipingSystem>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystem psys = (Autodesk.Revit.DB.Plumbing.PipingSystem)meSystems[i];
                if (psys != null && psys.SystemType == systemClassification)
                {
                    pipingSystems.Add(psys);
                }
            }
            return pipingSystems;
        }

        /// <summary>
        /// Keeps the piping systems whose type id equals pipingSystemTypeId, comparing by
        /// IntegerValue.
        /// </summary>
        public static List<Autodesk.Revit.DB.Plumbing.PipingSystem> PipingSystems(this Document document,
            ElementId pipingSystemTypeId)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystem)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> pipingSystems =
                new List<Autodesk.Revit.DB.Plumbing.PipingSystem>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystem psys 
                    = (Autodesk.Revit.DB.Plumbing.PipingSystem)meSystems[i];
                if (psys != null && psys.GetTypeId().IntegerValue == pipingSystemTypeId.IntegerValue)
                {
                    pipingSystems.Add(psys);
                }
            }
            return pipingSystems;
        }

        /// <summary>
        /// Narrows to one pipe system type, then matches the name with plain Equals, which is
        /// case-sensitive. Returns the first match or null.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.PipingSystem PipingSystem(this Document document,
            PipeSystemType systemClassification, string sysName)
        {
            List<Autodesk.Revit.DB.Plumbing.PipingSystem> mechSystems =
                document.PipingSystems(systemClassification);
            foreach (Autodesk.Revit.DB.Plumbing.PipingSystem msys in mechSystems)
            {
                if (msys.Name.Equals(sysName))
                {
                    return msys;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the piping system category by name while ignoring case, and returns the first
        /// result that is a PipingSystemType, or null.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.PipingSystemType PipingSystemType(this Document document,
            string systemTypeName)
        {
            List<ElementType> elementOfclassList = document.ElementTypes(BuiltInCategory.OST_PipingSystem, systemTypeName);
            foreach (ElementType elem in elementOfclassList)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystemType fst = elem as Autodesk.Revit.DB.Plumbing.PipingSystemType;
                if (fst != null)
                {
                    return fst;
                }
            }
            return null;
        }

        /// <summary>
        /// As with the mechanical version, UndefinedSystemClassification returns every piping
        /// system type, and any other value keeps only exact matches.
        /// </summary>
        public static List<Autodesk.Revit.DB.Plumbing.PipingSystemType> PipingSystemTypes(this Document document,
            MEPSystemClassification systemClassification)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystemType)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystemType> pipingSystemTypes = 
                new List<Autodesk.Revit.DB.Plumbing.PipingSystemType>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystemType psys = (Autodesk.Revit.DB.Plumbing.PipingSystemType)meSystems[i];
                if (psys.SystemClassification == systemClassification
                    || systemClassification == MEPSystemClassification.UndefinedSystemClassification) 
                {
                    pipingSystemTypes.Add(psys);
                }
            }
            return pipingSystemTypes;
        }

        /// <summary>
        /// Returns every PipingSystemType in the document, with no classification filter.
        /// </summary>
        public static List<Autodesk.Revit.DB.Plumbing.PipingSystemType> PipingSystemTypes(this Document document)
        {
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(new ElementClassFilter(typeof(Autodesk.Revit.DB.Plumbing.PipingSystemType)));
            IList<Autodesk.Revit.DB.Element> meSystems = collector.ToElements();
            List<Autodesk.Revit.DB.Plumbing.PipingSystemType> pipingSystemTypes =
                new List<Autodesk.Revit.DB.Plumbing.PipingSystemType>();
            for (int i = 0; i < meSystems.Count; i++)
            {
                Autodesk.Revit.DB.Plumbing.PipingSystemType psys = (Autodesk.Revit.DB.Plumbing.PipingSystemType)meSystems[i];
                pipingSystemTypes.Add(psys);
            }
            return pipingSystemTypes;
        }

        /// <summary>
        /// Returns every View that has a valid type id and is not a template. Views whose GetTypeId
        /// is InvalidElementId are skipped.
        /// </summary>
        public static List<View> ViewInstances(this Document document)
        {
            ElementClassFilter typeFilter = new ElementClassFilter(typeof(View));
            FilteredElementCollector viewCollector = new FilteredElementCollector(document);
            viewCollector.WherePasses(typeFilter);
            IList<Autodesk.Revit.DB.Element> viewElements = viewCollector.ToElements();
            List<View> viewsInCategory = new List<View>();
            if (viewElements == null)
            {
                return viewsInCategory;
            }
            foreach (Autodesk.Revit.DB.Element tmpElem in viewElements)
            {
                if (tmpElem.GetTypeId() != ElementId.InvalidElementId)
                {
                    View viewTmp = tmpElem as View;
                    if (!viewTmp.IsTemplate && viewTmp != null)
                    {
                        viewsInCategory.Add(viewTmp);
                    }
                }
            }
            return viewsInCategory;
        }

        /// <summary>
        /// Keeps the views in the given category that have a valid type id, are not templates and
        /// match viewType exactly.
        /// </summary>
        public static List<View> ViewInstances(this Document document, BuiltInCategory category, ViewType viewType)
        {
            ElementCategoryFilter familyCategoryFilter = new ElementCategoryFilter(category);
            ElementClassFilter typeFilter = new ElementClassFilter(typeof(View));
            LogicalAndFilter combinedFilter = new LogicalAndFilter(familyCategoryFilter, typeFilter);
            FilteredElementCollector viewCollector = new FilteredElementCollector(document);
            viewCollector.WherePasses(combinedFilter);
            IList<Autodesk.Revit.DB.Element> viewElements = viewCollector.ToElements();
            List<View> viewsInCategory = new List<View>();
            foreach (Autodesk.Revit.DB.Element tmpElem in viewElements)
            {
                if (tmpElem.GetTypeId() != ElementId.InvalidElementId)
                {
                    View viewTmp = (View)tmpElem;
                    if (!viewTmp.IsTemplate && viewTmp.ViewType == viewType)
                    {
                        viewsInCategory.Add(viewTmp);
                    }
                }
            }
            return viewsInCategory;
        }

        /// <summary>
        /// Returns only template views of the given category and ViewType. Unlike ViewInstances,
        /// there is no type-id check here, so templates are kept whatever their type id.
        /// </summary>
        public static List<View> ViewTemplateInstances(this Document document, BuiltInCategory category, ViewType viewType)
        {
            ElementCategoryFilter familyCategoryFilter = new ElementCategoryFilter(category);
            ElementClassFilter typeFilter = new ElementClassFilter(typeof(View));
            LogicalAndFilter combinedFilter = new LogicalAndFilter(familyCategoryFilter, typeFilter);
            FilteredElementCollector viewCollector = new FilteredElementCollector(document);
            viewCollector.WherePasses(combinedFilter);
            IList<Autodesk.Revit.DB.Element> viewElements = viewCollector.ToElements();
            List<View> viewsInCategory = new List<View>();
            foreach (Autodesk.Revit.DB.Element tmpElem in viewElements)
            {
                View viewTmp = (View)tmpElem;
                if (viewTmp.IsTemplate && viewTmp.ViewType == viewType)
                {
                    viewsInCategory.Add(viewTmp);
                }
            }
            return viewsInCategory;
        }
    }
}
