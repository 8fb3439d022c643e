// Stand-in for the host's Revit API (not the host's code): element queries and their filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private readonly Func<Element, bool> scope;
        private readonly List<ElementFilter> filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document)
        {
            this.document = document ?? throw new Exceptions.ArgumentNullException("document");
            scope = e => true;
        }

        /// <summary>Elements visible in the view: those owned by no view or by this view, and no types.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            if (!(document.GetElement(viewId) is View))
                throw new Exceptions.ArgumentException("The id is not the id of a view.", "viewId");
            // Unlike Revit, whose view collector keeps only the elements actually visible in the
            // view, this stub passes every element that is owned by no view or by this one, except
            // types, families and views. Hidden categories, crop and view range make no difference
            // here.
            scope = e => !(e is ElementType) && !(e is Family) && !(e is View) &&
                         (e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == viewId);
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
        {
            if (elementIds == null || elementIds.Count == 0)
                throw new Exceptions.ArgumentException("The input collection of ids is empty.", "elementIds");
            var ids = new HashSet<ElementId>(elementIds);
            scope = e => ids.Contains(e.Id);
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            filters.Add(filter ?? throw new Exceptions.ArgumentNullException("filter"));
            return this;
        }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));
        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));
        public FilteredElementCollector OfCategoryId(ElementId categoryId) => WherePasses(new ElementCategoryFilter(categoryId));
        public FilteredElementCollector WhereElementIsElementType() => WherePasses(new ElementIsElementTypeFilter());
        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new ElementIsElementTypeFilter(true));
        public FilteredElementCollector OwnedByView(ElementId viewId) => WherePasses(new ElementOwnerViewFilter(viewId));

        /// <summary>
        /// Revit throws InvalidOperationException when elements are extracted or iterated from a
        /// collector that has no filter applied. This stub instead returns every element in scope,
        /// so a collector with no filters yields the whole document, or everything visible in the
        /// view or listed by id.
        /// </summary>
        private IEnumerable<Element> Matches() =>
            document.AllElements.Where(e => scope(e) && filters.All(f => f.PassesElement(e))).ToList();

        public IList<Element> ToElements() => Matches().ToList();
        public ICollection<ElementId> ToElementIds() => Matches().Select(e => e.Id).ToList();
        public Element FirstElement() => Matches().FirstOrDefault();
        public ElementId FirstElementId() => Matches().FirstOrDefault()?.Id ?? ElementId.InvalidElementId;
        public int GetElementCount() => Matches().Count();
        public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(Matches().ToList());
        public IEnumerator<Element> GetEnumerator() => Matches().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FilteredElementIterator : IEnumerator<Element>
    {
        private readonly List<Element> items;
        private int index = -1;
        internal FilteredElementIterator(List<Element> items) { this.items = items; }
        public Element Current => items[index];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++index < items.Count;
        public void Reset() => index = -1;
        public void Dispose() { }
    }

    public abstract class ElementFilter
    {
        protected ElementFilter(bool inverted = false) { Inverted = inverted; }
        public bool Inverted { get; }
        public bool PassesElement(Element element) => Passes(element) != Inverted;
        internal abstract bool Passes(Element element);
    }

    public abstract class ElementQuickFilter : ElementFilter
    {
        protected ElementQuickFilter(bool inverted = false) : base(inverted) { }
    }

    public abstract class ElementSlowFilter : ElementFilter
    {
        protected ElementSlowFilter(bool inverted = false) : base(inverted) { }
    }

    public class ElementCategoryFilter : ElementQuickFilter
    {
        private readonly int categoryId;
        public ElementCategoryFilter(BuiltInCategory category) : this(category, false) { }
        public ElementCategoryFilter(BuiltInCategory category, bool inverted) : base(inverted) { categoryId = (int)category; }
        public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }
        public ElementCategoryFilter(ElementId categoryId, bool inverted) : base(inverted) { this.categoryId = categoryId.IntegerValue; }
        internal override bool Passes(Element e) => e.Category != null && e.Category.Id.IntegerValue == categoryId;
    }

    /// <summary>Passes elements of the class or of a class derived from it.</summary>
    public class ElementClassFilter : ElementQuickFilter
    {
        private readonly Type type;
        public ElementClassFilter(Type type) : this(type, false) { }
        public ElementClassFilter(Type type, bool inverted) : base(inverted)
        {
            if (type == null || !typeof(Element).IsAssignableFrom(type))
                throw new Exceptions.ArgumentException("The type is not an element class.", "type");
            this.type = type;
        }
        internal override bool Passes(Element e) => type.IsInstanceOfType(e);
    }

    public class ElementIsElementTypeFilter : ElementQuickFilter
    {
        public ElementIsElementTypeFilter() : base(false) { }
        public ElementIsElementTypeFilter(bool inverted) : base(inverted) { }
        internal override bool Passes(Element e) => e is ElementType;
    }

    public class ElementOwnerViewFilter : ElementQuickFilter
    {
        private readonly ElementId viewId;
        public ElementOwnerViewFilter(ElementId viewId) : this(viewId, false) { }
        public ElementOwnerViewFilter(ElementId viewId, bool inverted) : base(inverted) { this.viewId = viewId; }
        internal override bool Passes(Element e) => e.OwnerViewId == viewId;
    }

    /// <summary>Types whose family is the given one.</summary>
    public class FamilySymbolFilter : ElementQuickFilter
    {
        private readonly ElementId familyId;
        public FamilySymbolFilter(ElementId familyId) { this.familyId = familyId; }
        internal override bool Passes(Element e) => e is FamilySymbol fs && fs.Family != null && fs.Family.Id == familyId;
    }

    /// <summary>Instances of the given type.</summary>
    public class FamilyInstanceFilter : ElementSlowFilter
    {
        private readonly ElementId symbolId;
        public FamilyInstanceFilter(Document document, ElementId familySymbolId)
        {
            if (!(document.GetElement(familySymbolId) is FamilySymbol))
                throw new Exceptions.ArgumentException("The id is not the id of a family type.", "familySymbolId");
            symbolId = familySymbolId;
        }
        internal override bool Passes(Element e) => e is FamilyInstance fi && fi.Symbol.Id == symbolId;
    }

    public class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }
        public LogicalAndFilter(IList<ElementFilter> filters) : base(filters) { }
        internal override bool Passes(Element e) => Filters.All(f => f.PassesElement(e));
    }

    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }
        public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }
        internal override bool Passes(Element e) => Filters.Any(f => f.PassesElement(e));
    }

    public abstract class ElementLogicalFilter : ElementFilter
    {
        protected ElementLogicalFilter(IList<ElementFilter> filters)
        {
            if (filters == null || filters.Count == 0 || filters.Any(f => f == null))
                throw new Exceptions.ArgumentException("A logical filter needs at least one filter and no null ones.", "filters");
            Filters = filters.ToList();
        }
        internal List<ElementFilter> Filters { get; }
        public IList<ElementFilter> GetFilters() => Filters.ToList();
    }

    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        private readonly Outline outline;
        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, false) { }
        public BoundingBoxIntersectsFilter(Outline outline, bool inverted) : base(inverted) { this.outline = outline; }
        internal override bool Passes(Element e)
        {
            BoundingBoxXYZ box = e.ComputeBoundingBox();
            return box != null && outline.Intersects(new Outline(box.Min, box.Max), 1e-9);
        }
    }

    public class BoundingBoxContainsPointFilter : ElementQuickFilter
    {
        private readonly XYZ point;
        public BoundingBoxContainsPointFilter(XYZ point) : this(point, false) { }
        public BoundingBoxContainsPointFilter(XYZ point, bool inverted) : base(inverted) { this.point = point; }
        internal override bool Passes(Element e)
        {
            BoundingBoxXYZ box = e.ComputeBoundingBox();
            return box != null && new Outline(box.Min, box.Max).Contains(point, 1e-9);
        }
    }

    /// <summary>Elements whose location (point, or any point of the curve) or box corner lies in the solid.</summary>
    public class ElementIntersectsSolidFilter : ElementSlowFilter
    {
        private readonly Solid solid;
        public ElementIntersectsSolidFilter(Solid solid) : this(solid, false) { }
        public ElementIntersectsSolidFilter(Solid solid, bool inverted) : base(inverted) { this.solid = solid; }
        internal override bool Passes(Element e)
        {
            // Revit tests the element's real geometry against the solid. This stub only tests
            // sample points: the location point, the tessellated location curve, or the box's Min
            // and Max corners and their midpoint. An element that crosses the solid with none of
            // those points inside it fails here.
            var points = new List<XYZ>();
            if (e.Location is LocationPoint lp) points.Add(lp.Point);
            else if (e.Location is LocationCurve lc) points.AddRange(lc.Curve.Tessellate());
            else
            {
                BoundingBoxXYZ box = e.ComputeBoundingBox();
                if (box == null) return false;
                points.Add(box.Min); points.Add(box.Max); points.Add(box.Min.Add(box.Max).Divide(2));
            }
            return points.Any(p => solid.Contains(p, 1e-9));
        }
    }
}
