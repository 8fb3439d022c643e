// Stand-in for the host's Revit API (not the host's code): assemblies of elements and their
// views.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        internal AssemblyInstance(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_Assemblies); }

        internal List<ElementId> Members = new List<ElementId>();
        public ElementId NamingCategoryId { get; internal set; } = ElementId.InvalidElementId;

        public ICollection<ElementId> GetMemberIds() => Members.Where(id => Document.GetElement(id) != null).ToList();

        /// <summary>The name of the assembly's type.</summary>
        public string AssemblyTypeName
        {
            // This stub keeps the type name in the assembly's own Name, as it has no separate
            // assembly type element. In Revit an assembly's type is an AssemblyType element of its
            // own, and this property reads and sets that type's name.
            get => Name;
            set
            {
                if (string.IsNullOrEmpty(value)) throw new Exceptions.ArgumentException("The name is empty.", "AssemblyTypeName");
                Name = value;
            }
        }

        /// <summary>An assembly of the elements, named after the naming category, which one of them must have.</summary>
        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            if (assemblyMemberIds == null || assemblyMemberIds.Count == 0) throw new Exceptions.ArgumentException("There are no members.", "assemblyMemberIds");
            var members = assemblyMemberIds.Select(id => document.GetElement(id) ?? throw new Exceptions.ArgumentException("A member does not exist.", "assemblyMemberIds")).ToList();
            if (members.Any(m => m is ElementType || m is View || m is AssemblyInstance))
                throw new Exceptions.ArgumentException("Types, views and assemblies can't be members.", "assemblyMemberIds");
            if (document.OfType<AssemblyInstance>().Any(a => a.Members.Intersect(assemblyMemberIds).Any()))
                throw new Exceptions.ArgumentException("An element is in another assembly already.", "assemblyMemberIds");
            if (!members.Any(m => m.Category?.Id == namingCategoryId))
                throw new Exceptions.ArgumentException("No member is of the naming category.", "namingCategoryId");
            var a = new AssemblyInstance(document) { Members = assemblyMemberIds.ToList(), NamingCategoryId = namingCategoryId };
            document.AddElement(a);
            string stem = document.GetCategory(namingCategoryId)?.Name ?? "Assembly";
            int n = 1;
            while (document.OfType<AssemblyInstance>().Any(x => x.Name == stem + " " + n.ToString("000"))) n++;
            a.Name = stem + " " + n.ToString("000");
            return a;
        }

        internal override void CopyState(Element source) => Members = Members.ToList();
        internal override void WriteData(XElement x) { x.SetAttributeValue("members", string.Join(" ", Members.Select(Xml.Id))); x.SetAttributeValue("naming", Xml.Id(NamingCategoryId)); }
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Members = ((string)x.Attribute("members")).Split(' ').Select(Xml.Id).ToList();
            NamingCategoryId = Xml.Id((string)x.Attribute("naming"));
        }

        internal override BoundingBoxXYZ ComputeBoundingBox()
        {
            var boxes = GetMemberIds().Select(id => Document.GetElement(id).ComputeBoundingBox()).Where(b => b != null).ToList();
            if (boxes.Count == 0) return null;
            var o = new Outline(boxes[0].Min, boxes[0].Max);
            foreach (BoundingBoxXYZ b in boxes) { o.AddPoint(b.Min); o.AddPoint(b.Max); }
            return new BoundingBoxXYZ { Min = o.MinimumPoint, Max = o.MaximumPoint };
        }
    }

    public static class AssemblyViewUtils
    {
        /// <summary>A 3D view of the assembly, seen from above at the assembly's corner.</summary>
        public static View3D Create3DOrthographic(Document document, ElementId assemblyInstanceId)
        {
            if (!(document.GetElement(assemblyInstanceId) is AssemblyInstance assembly))
                throw new Exceptions.ArgumentException("The id is not the id of an assembly.", "assemblyInstanceId");
            var view = new View3D(document) { AssemblyInstanceId = assemblyInstanceId, ViewDirection = new XYZ(-1, 1, -1).Normalize() };
            view.RightDirection = XYZ.BasisZ.CrossProduct(view.ViewDirection).Normalize().Negate();
            view.UpDirection = view.ViewDirection.CrossProduct(view.RightDirection).Negate();
            BoundingBoxXYZ box = assembly.ComputeBoundingBox();
            if (box != null) view.Origin = box.Min.Add(box.Max).Divide(2);
            document.AddElement(view);
            view.Name = "3D Orthographic";
            return view;
        }
    }
}
