// Stand-in for the host's Revit API (not the host's code): moving, turning and copying
// elements. A copy made with others keeps its references among them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        private static Element Get(Document document, ElementId id) =>
            document.GetElement(id) ?? throw new Exceptions.ArgumentException("The element does not exist in the document.", "elementId");

        private static void Apply(Document document, IEnumerable<ElementId> ids, Transform t)
        {
            if (!document.InTransaction) throw new Exceptions.ModificationOutsideTransactionException("The document is not being modified: no transaction is open.");
            foreach (Element e in ids.Select(id => Get(document, id)).ToList())
            {
                if (e.Pinned) throw new Exceptions.ArgumentException("The element is pinned.", "elementIds");
                e.TransformBy(t);
                Transform inverse = t.Inverse;
                document.Record(() => e.TransformBy(inverse));
                document.IsModified = true;
            }
        }

        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) =>
            MoveElements(document, new List<ElementId> { elementToMove }, translation);

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation) =>
            Apply(document, elementsToMove, Transform.CreateTranslation(translation));

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle) =>
            RotateElements(document, new List<ElementId> { elementToRotate }, axis, angle);

        public static void RotateElements(Document document, ICollection<ElementId> elementsToRotate, Line axis, double angle) =>
            Apply(document, elementsToRotate, Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));

        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation) =>
            CopyElements(document, new List<ElementId> { elementToCopy }, translation);

        /// <summary>Copies the elements moved by the translation; the copies refer to each other where the originals did.</summary>
        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            if (!document.InTransaction) throw new Exceptions.ModificationOutsideTransactionException("The document is not being modified: no transaction is open.");
            if (elementsToCopy == null || elementsToCopy.Count == 0) throw new Exceptions.ArgumentException("There is nothing to copy.", "elementsToCopy");
            var map = new Dictionary<ElementId, ElementId>();
            var copies = new List<Element>();
            Transform t = Transform.CreateTranslation(translation);
            foreach (ElementId id in elementsToCopy)
            {
                Element copy = Get(document, id).Clone();
                document.AddElement(copy);
                copy.TransformBy(t);
                map[id] = copy.Id;
                copies.Add(copy);
            }
            foreach (Element copy in copies) copy.AfterCopy(map, t);
            return copies.Select(c => c.Id).ToList();
        }
    }
}
