// Stand-in for the host's Revit API (not the host's code): families, types, instances and views.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        internal Family(Document document) : base(document)
        {
            Seed(BuiltInParameter.FAMILY_WORK_PLANE_BASED, StorageType.Integer, 0, BuiltInParameter.FAMILY_ALWAYS_VERTICAL, StorageType.Integer, 1,
                BuiltInParameter.FAMILY_LEVEL_PARAM, StorageType.Integer, 0, BuiltInParameter.FAMILY_CONTENT_PART_TYPE, StorageType.Integer, 0,
                BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS, StorageType.Integer, 0);
        }

        /// <summary>The saved form of the family document the family was loaded from (null for the owner family of a family document).</summary>
        internal XElement Content { get; set; }

        /// <summary>Whether this is the owner family of its family document.</summary>
        internal bool IsOwner => Document.OwnerFamily == this || ownerOnLoad;
        private bool ownerOnLoad;

        internal override void WriteData(XElement x)
        {
            if (FamilyCategory != null) x.SetAttributeValue("familyCategory", Xml.Id(FamilyCategory.Id));
            if (Document.OwnerFamily == this) x.SetAttributeValue("owner", 1);
            if (Content != null) x.Add(new XElement("Content", Content));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            familyCategory = Document.GetCategory(Xml.Id((string)x.Attribute("familyCategory")));
            ownerOnLoad = (string)x.Attribute("owner") == "1";
            Content = x.Element("Content")?.Elements().FirstOrDefault();
        }

        /// <summary>The category of the family's types and instances; the family element itself has none.</summary>
        public Category FamilyCategory
        {
            get => familyCategory;
            set
            {
                Category old = familyCategory;
                Document.Record(() => familyCategory = old);
                familyCategory = value;
            }
        }

        private Category familyCategory;
        /// <summary>
        /// This is a fixed false in the stub. Revit gives true for in-place families.
        /// </summary>
        public bool IsInPlace => false;
        public bool IsEditable => true;

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));
    }

    public class FamilySymbol : ElementType
    {
        internal FamilySymbol(Document document) : base(document) { }

        internal FamilySymbol(Document document, Family family) : base(document)
        {
            Family = family;
            Category = family?.FamilyCategory;
        }

        public Family Family { get; internal set; }

        /// <summary>The connectors of the family, in its own coordinates: each instance gets a copy.</summary>
        internal List<Connector> ConnectorTemplates = new List<Connector>();

        /// <summary>The family's instance parameters, with this type's values: what its instances start with.</summary>
        internal List<Parameter> InstanceParameters = new List<Parameter>();

        internal override bool DependsOn(Element other) => other == Family;

        internal override void WriteData(XElement x)
        {
            x.SetAttributeValue("family", Xml.Id(Family));
            if (IsActive) x.SetAttributeValue("active", 1);
            foreach (Parameter p in InstanceParameters) x.Add(Xml.Param(p));
            foreach (Connector c in ConnectorTemplates) x.Add(c.Save());
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Family = Xml.El<Family>(Document, x.Attribute("family"));
            IsActive = (string)x.Attribute("active") == "1";
            InstanceParameters = x.Elements("Param").Select(p => Xml.Param(this, p, shared)).ToList();
            ConnectorTemplates = x.Elements("Connector").Select(c => Connector.Load(this, c)).ToList();
        }
        public bool IsActive { get; private set; }

        public void Activate()
        {
            if (IsActive) return;
            Document.Record(() => IsActive = false);
            IsActive = true;
        }
    }

    public class AnnotationSymbolType : FamilySymbol
    {
        internal AnnotationSymbolType(Document document) : base(document) { }
        internal AnnotationSymbolType(Document document, Family family) : base(document, family) { }
    }

    public class FamilyInstance : Instance
    {
        internal FamilyInstance(Document document) : base(document) { MEPModel = new MEPModel(this); }

        internal FamilyInstance(Document document, FamilySymbol symbol) : base(document)
        {
            this.symbol = symbol;
            Category = symbol.Category;
            SetTypeId(symbol.Id);
            MEPModel = new MEPModel(this);
            Seed(BuiltInParameter.IS_VISIBLE_PARAM, StorageType.Integer, 1, BuiltInParameter.INSTANCE_ELEVATION_PARAM, StorageType.Double, 0.0);
            if (Category?.Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation)
                Seed(BuiltInParameter.TEXT_ROTATION_ANGLE, StorageType.Double, 0.0);
            foreach (Connector c in symbol.ConnectorTemplates) MEPModel.ConnectorManager.list.Add(c.Template(this));
            // Air terminals and duct components carry their air flow.
            if (MEPModel.ConnectorManager.list.Any(c => c.Domain == Domain.DomainHvac))
                Seed(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double, 0.0);
            // The instance parameters of the family, with the values of the type.
            foreach (Parameter p in symbol.InstanceParameters)
                if (!parameterList.Any(q => DefinitionBindingMap.Same(q.Definition, p.Definition)))
                    AddParameter(p.Definition, p.StorageType, p.RawValue, p.IsReadOnly);
        }

        public FamilySymbol Symbol
        {
            get => Document.GetElement(GetTypeId()) as FamilySymbol ?? symbol;
            set { symbol = value; ChangeTypeId(value.Id); }
        }

        private FamilySymbol symbol;
        public Element Host { get; internal set; }
        public StructuralType StructuralType { get; internal set; }

        internal override void WriteData(XElement x)
        {
            if (Host != null) x.SetAttributeValue("host", Xml.Id(Host));
            x.SetAttributeValue("structural", StructuralType);
            MEPModel.WriteData(x);
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Host = Xml.El<Element>(Document, x.Attribute("host"));
            StructuralType = (StructuralType)Enum.Parse(typeof(StructuralType), (string)x.Attribute("structural") ?? "NonStructural");
            MEPModel.ReadData(x);
        }
        public MEPModel MEPModel { get; private set; }

        internal override void CopyState(Element source)
        {
            MEPModel = new MEPModel(this);
            foreach (Connector c in ((FamilyInstance)source).MEPModel.ConnectorManager.list) MEPModel.ConnectorManager.list.Add(c.Template(this));
        }
        public override string Name { get => Symbol.Name; set => base.Name = value; }
        /// <summary>
        /// Only the location point's rotation about Z is used here. Revit's facing and hand
        /// orientations also reflect flipped and mirrored instances.
        /// </summary>
        public XYZ FacingOrientation => Transform.CreateRotation(XYZ.BasisZ, (Location as LocationPoint)?.Rotation ?? 0).OfVector(XYZ.BasisY);
        public XYZ HandOrientation => Transform.CreateRotation(XYZ.BasisZ, (Location as LocationPoint)?.Rotation ?? 0).OfVector(XYZ.BasisX);
    }

    public class MEPModel
    {
        internal MEPModel(FamilyInstance owner) { Owner = owner; ConnectorManager = new ConnectorManager(owner); }
        internal FamilyInstance Owner { get; }

        /// <summary>The instance's connectors, made from its family's connector elements.</summary>
        public ConnectorManager ConnectorManager { get; internal set; }

        internal void WriteData(XElement x) { foreach (Connector c in ConnectorManager.list) x.Add(c.Save()); }

        internal void ReadData(XElement x)
        {
            ConnectorManager.list.Clear();
            foreach (XElement c in x.Elements("Connector")) ConnectorManager.list.Add(Connector.Load(Owner, c));
        }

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
        internal View(Document document) : this(document, ViewType.Undefined) { }

        internal View(Document document, ViewType viewType) : base(document)
        {
            ViewType = viewType;
            Category = document.GetCategory(BuiltInCategory.OST_Views);
            Seed(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE, StorageType.ElementId, ElementId.InvalidElementId);
        }

        /// <summary>The plane the view draws in: the one fixed by VIEW_FIXED_SKETCH_PLANE, else its own.</summary>
        public SketchPlane SketchPlane
        {
            get => Document.GetElement(get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE).AsElementId()) as SketchPlane ?? ownPlane;
            set => get_Parameter(BuiltInParameter.VIEW_FIXED_SKETCH_PLANE).Set(value?.Id ?? ElementId.InvalidElementId);
        }

        internal SketchPlane ownPlane;

        /// <summary>The detail elements in drawing order, first drawn first.</summary>
        internal List<ElementId> DrawOrder = new List<ElementId>();

        internal override void CopyState(Element source) => DrawOrder = DrawOrder.ToList();

        internal override void WriteData(XElement x)
        {
            x.Add(new XAttribute("viewType", ViewType), new XAttribute("right", Xml.P(RightDirection)), new XAttribute("up", Xml.P(UpDirection)),
                new XAttribute("dir", Xml.P(ViewDirection)), new XAttribute("origin", Xml.P(Origin)), new XAttribute("scale", Scale),
                new XAttribute("template", IsTemplate ? 1 : 0), new XAttribute("order", string.Join(" ", DrawOrder.Select(Xml.Id))));
            if (GenLevel != null) x.SetAttributeValue("genLevel", Xml.Id(GenLevel));
            if (ownPlane != null) x.SetAttributeValue("plane", Xml.Id(ownPlane));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            ViewType = (ViewType)Enum.Parse(typeof(ViewType), (string)x.Attribute("viewType"));
            RightDirection = Xml.P((string)x.Attribute("right")); UpDirection = Xml.P((string)x.Attribute("up"));
            ViewDirection = Xml.P((string)x.Attribute("dir")); Origin = Xml.P((string)x.Attribute("origin"));
            Scale = (int)x.Attribute("scale");
            IsTemplate = (string)x.Attribute("template") == "1";
            DrawOrder = ((string)x.Attribute("order")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Xml.Id).ToList();
            GenLevel = Xml.El<Level>(Document, x.Attribute("genLevel"));
            ownPlane = Xml.El<SketchPlane>(Document, x.Attribute("plane"));
        }

        public ViewType ViewType { get; internal set; }
        public bool IsTemplate { get; internal set; }
        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;
        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;
        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;
        public XYZ Origin { get; internal set; } = XYZ.Zero;
        public int Scale { get; set; } = 100;
        public Level GenLevel { get; internal set; }
    }

    public class ViewPlan : View
    {
        internal ViewPlan(Document document) : this(document, ViewType.FloorPlan) { }
        internal ViewPlan(Document document, ViewType viewType) : base(document, viewType) { }
    }

    public class ViewSheet : View
    {
        internal ViewSheet(Document document) : base(document, ViewType.DrawingSheet) { Category = document.GetCategory(BuiltInCategory.OST_Sheets); }
    }

    public class ViewDrafting : View
    {
        internal ViewDrafting(Document document) : base(document, ViewType.DraftingView) { }
    }

    public class View3D : View
    {
        internal View3D(Document document) : base(document, ViewType.ThreeD) { }

        /// <summary>The assembly the view shows, if it is an assembly view.</summary>
        public ElementId AssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        internal override bool DependsOn(Element other) => other.Id == AssemblyInstanceId;
        internal override void WriteData(XElement x) { base.WriteData(x); x.SetAttributeValue("assembly", Xml.Id(AssemblyInstanceId)); }
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) { base.ReadData(x, shared); AssemblyInstanceId = Xml.Id((string)x.Attribute("assembly")); }
    }

    public class ViewSection : View
    {
        internal ViewSection(Document document) : base(document, ViewType.Section) { }
    }

    public class ViewFamilyType : ElementType
    {
        internal ViewFamilyType(Document document) : base(document) { }
    }
}
