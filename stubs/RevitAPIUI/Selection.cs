// Stand-in for the host's RevitAPIUI (not the host's code): the selection of the active document
// and picks, answered from a queue the host fills (from its command line).
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private readonly UIDocument owner;
        private List<ElementId> selected = new List<ElementId>();

        internal Selection(UIDocument owner) { this.owner = owner; }

        /// <summary>One made by folder 014 from a proxy of the native half (not in the project).</summary>
        internal Selection(object proxy) { this.proxy = proxy; }

        private readonly object proxy;

        /// <summary>The element ids the user will pick next, in order (the host's part).</summary>
        internal static readonly Queue<ElementId> PendingPicks = new Queue<ElementId>();

        /// <summary>The points the user will pick next, in order (the host's part); null for an Esc.</summary>
        internal static readonly Queue<XYZ> PendingPoints = new Queue<XYZ>();

        public ICollection<ElementId> GetElementIds() => selected.ToList();

        /// <summary>The next point picked; Esc (no more points) cancels.</summary>
        public XYZ PickPoint(string statusPrompt)
        {
            XYZ point = PendingPoints.Count == 0 ? null : PendingPoints.Dequeue();
            if (point == null)
                throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return point;
        }

        public XYZ PickPoint() => PickPoint(string.Empty);

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            if (elementIds == null) throw new Exceptions.ArgumentNullException("elementIds");
            selected = elementIds.Where(id => owner.Document.GetElement(id) != null).Distinct().ToList();
        }

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, string.Empty);
        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        /// <summary>
        /// The next pick the filter allows (its AllowElement; AllowReference too for a point, edge
        /// or face on an element); elements it refuses can't be picked. Esc (no more picks) cancels.
        /// </summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            while (PendingPicks.Count > 0)
            {
                Element e = owner.Document.GetElement(PendingPicks.Dequeue());
                if (e == null) continue;
                var reference = new Reference(e);
                if (selectionFilter == null || (selectionFilter.AllowElement(e) && (objectType == ObjectType.Element || selectionFilter.AllowReference(reference, null))))
                    return reference;
            }
            throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
        }

        /// <summary>Every pick waiting that the filter allows; none at all cancels.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            var picks = new List<Reference>();
            while (PendingPicks.Count > 0)
            {
                try { picks.Add(PickObject(objectType, selectionFilter, statusPrompt)); }
                catch (Exceptions.OperationCanceledException) { break; }
            }
            if (picks.Count == 0) throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return picks;
        }

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, string.Empty);
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);
    }
}
