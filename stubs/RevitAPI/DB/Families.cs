// Stand-in for the host's Revit API (not the host's code): families, types, instances and views.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        internal Family(Document document) : base(document) { }

        /// <summary>The category of the family's types and instances; the family element itself has none.</summary>
        public Category FamilyCategory { get; set; }
        public bool IsInPlace => false;
        public bool IsEditable => true;

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));
    }

    public class FamilySymbol : ElementType
    {
        internal FamilySymbol(Document document, Family family) : base(document)
        {
            Family = family;
            Category = family?.FamilyCategory;
        }

        public Family Family { get; }
        public bool IsActive { get; private set; }

        public void Activate()
        {
            if (IsActive) return;
            Document.Record(() => IsActive = false);
            IsActive = true;
        }

        public ElementType Duplicate(string name)
        {
            var copy = new FamilySymbol(Document, Family);
            Document.AddElement(copy);
            copy.Name = name;
            foreach (Parameter p in parameterList)
                copy.AddParameter(p.Definition, p.StorageType, p.RawValue, p.IsReadOnly);
            return copy;
        }
    }

    public class AnnotationSymbolType : FamilySymbol
    {
        internal AnnotationSymbolType(Document document, Family family) : base(document, family) { }
    }

    public class FamilyInstance : Instance
    {
        internal FamilyInstance(Document document, FamilySymbol symbol) : base(document)
        {
            Symbol = symbol;
            Category = symbol.Category;
            SetTypeId(symbol.Id);
            MEPModel = new MEPModel(this);
        }

        public FamilySymbol Symbol { get; set; }
        public Element Host { get; internal set; }
        public StructuralType StructuralType { get; internal set; }
        public MEPModel MEPModel { get; }
        public override string Name { get => Symbol.Name; set => base.Name = value; }
        public XYZ FacingOrientation => Transform.CreateRotation(XYZ.BasisZ, (Location as LocationPoint)?.Rotation ?? 0).OfVector(XYZ.BasisY);
        public XYZ HandOrientation => Transform.CreateRotation(XYZ.BasisZ, (Location as LocationPoint)?.Rotation ?? 0).OfVector(XYZ.BasisX);
    }

    public class MEPModel
    {
        internal MEPModel(FamilyInstance owner) { Owner = owner; }
        internal FamilyInstance Owner { get; }

        /// <summary>The electrical circuits the instance belongs to, or null where there are none.</summary>
        public Electrical.ElectricalSystemSet ElectricalSystems
        {
            get
            {
                var set = new Electrical.ElectricalSystemSet();
                foreach (var system in Owner.Document.OfType<Electrical.ElectricalSystem>())
                    if (system.Members.Contains(Owner.Id)) set.Insert(system);
                return set.Size == 0 ? null : set;
            }
        }
    }

    public class View : Element
    {
        internal View(Document document, ViewType viewType) : base(document)
        {
            ViewType = viewType;
            Category = document.GetCategory(BuiltInCategory.OST_Views);
        }

        public ViewType ViewType { get; }
        public bool IsTemplate { get; internal set; }
        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;
        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;
        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;
        public XYZ Origin { get; internal set; } = XYZ.Zero;
        public int Scale { get; set; } = 100;
        public Level GenLevel { get; internal set; }
    }

    public class ViewFamilyType : ElementType
    {
        internal ViewFamilyType(Document document) : base(document) { }
    }
}
