// Stand-in for the host's Revit API (not the host's code): connectors that connect. Family
// instances get their connectors from the connector elements of their family document; ducts
// and pipes have one at each end. A system holds the connectors added to it and everything
// joined to them through ducts, pipes, fittings and accessories.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public enum ConnectorType { Invalid = 0, End = 1, Curve = 2, Physical = 19, Logical = 64, Reference = 128 }

    public enum Domain { Undefined = 0, DomainHvac = 1, DomainPiping = 2, DomainElectrical = 3, DomainCableTrayConduit = 4 }

    public enum FlowDirectionType { Bidirectional = 0, In = 1, Out = 2 }

    public class Connector
    {
        internal const double Tolerance = 1e-4;
        private readonly List<Connector> refs = new List<Connector>();
        private string pendingRefs;

        internal Connector(Element owner, int id) { Owner = owner; Id = id; }

        public Element Owner { get; }
        public int Id { get; }
        public ConnectorType ConnectorType { get; internal set; } = ConnectorType.End;
        public Domain Domain { get; internal set; } = Domain.DomainHvac;
        public ConnectorProfileType Shape { get; internal set; } = ConnectorProfileType.Round;
        public DuctSystemType DuctSystemType { get; internal set; }
        public PipeSystemType PipeSystemType { get; internal set; }
        public FlowDirectionType Direction { get; internal set; }
        public FlowDirectionType AssignedFlowDirection => Direction;
        public ConnectorManager ConnectorManager => (Owner as MEPCurve)?.ConnectorManager ?? (Owner as FamilyInstance)?.MEPModel.ConnectorManager;

        private double width, height, radius, flow;

        /// <summary>Sizes: a duct or pipe end has those of its element.</summary>
        public double Width { get => Owner is MEPCurve c ? c.Width : width; internal set => width = value; }
        /// <summary>
        /// Revit throws when a size that does not fit the connector's shape is read, such as Radius
        /// on a rectangular connector. This stub returns the stored value, or the duct's or pipe's
        /// value, for any shape.
        /// </summary>
        public double Height { get => Owner is MEPCurve c ? c.Height : height; internal set => height = value; }
        public double Radius { get => Owner is MEPCurve c ? c.Diameter / 2 : radius; internal set => radius = value; }

        /// <summary>The flow through the connector: a duct's flow, or what was assigned to an equipment connector.</summary>
        public double Flow
        {
            get => Owner is MEPCurve c ? c.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM)?.AsDouble() ?? 0 : flow;
            internal set => flow = value;
        }

        /// <summary>The frame of a family instance's connector, in the family's own coordinates.</summary>
        internal Transform LocalFrame { get; set; } = Transform.Identity;

        /// <summary>Origin and axes; BasisZ points out of the element.</summary>
        public Transform CoordinateSystem
        {
            get
            {
                if (Owner is MEPCurve c && c.Location is LocationCurve lc)
                {
                    Curve curve = lc.Curve;
                    XYZ dir = curve.GetEndPoint(1).Subtract(curve.GetEndPoint(0)).Normalize();
                    XYZ z = Id == 0 ? dir.Negate() : dir;
                    XYZ x = Math.Abs(z.Z) > 0.99 ? XYZ.BasisX : XYZ.BasisZ.CrossProduct(z).Normalize();
                    return new Transform(curve.GetEndPoint(Id == 0 ? 0 : 1), x, z.CrossProduct(x), z);
                }
                return Owner is Instance i ? i.GetTransform().Multiply(LocalFrame) : LocalFrame;
            }
        }

        public XYZ Origin
        {
            get => CoordinateSystem.Origin;
            set
            {
                if (!(Owner is MEPCurve c) || !(c.Location is LocationCurve lc))
                    throw new Exceptions.InvalidOperationException("Only the end of a duct or pipe can be moved.");
                Curve old = lc.Curve;
                XYZ a = Id == 0 ? value : old.GetEndPoint(0), b = Id == 0 ? old.GetEndPoint(1) : value;
                lc.Curve = Line.CreateBound(a, b);
                Owner.Document.Record(() => lc.Curve = old);
            }
        }

        public bool IsConnected => Refs.Count > 0;

        public bool IsConnectedTo(Connector other) => Refs.Contains(other);

        /// <summary>The connectors this one is joined to.</summary>
        public ConnectorSet AllRefs
        {
            // Revit's AllRefs also lists connectors owned by the system element the connector
            // logically belongs to. This stub lists only the connectors it was joined to through
            // ConnectTo or read back from saved refs.
            get { var set = new ConnectorSet(); foreach (Connector c in Refs) set.Insert(c); return set; }
        }

        internal List<Connector> Refs
        {
            get
            {
                if (pendingRefs != null)
                {
                    string pending = pendingRefs;
                    pendingRefs = null;
                    foreach (string r in pending.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Element e = Owner.Document.GetElement(Xml.Id(r.Split(':')[0]));
                        Connector c = ConnectorManager.Of(e)?.FirstOrDefault(k => k.Id == int.Parse(r.Split(':')[1], CultureInfo.InvariantCulture));
                        if (c != null && !refs.Contains(c)) refs.Add(c);
                    }
                }
                return refs;
            }
        }

        /// <summary>Joins the two connectors, which must be of one domain and at one point.</summary>
        public void ConnectTo(Connector connector)
        {
            if (connector == null) throw new Exceptions.ArgumentNullException("connector");
            if (connector == this || connector.Owner == Owner) throw new Exceptions.ArgumentException("A connector can't be joined to its own element.", "connector");
            if (IsConnectedTo(connector)) throw new Exceptions.InvalidOperationException("The connectors are joined already.");
            if (connector.Domain != Domain) throw new Exceptions.ArgumentException("The connectors are of different domains.", "connector");
            if (Origin.DistanceTo(connector.Origin) > Tolerance) throw new Exceptions.InvalidOperationException("The connectors are not at the same point.");
            Refs.Add(connector);
            connector.Refs.Add(this);
            Owner.Document.Record(() => { Refs.Remove(connector); connector.Refs.Remove(this); });
        }

        public void DisconnectFrom(Connector connector)
        {
            if (!IsConnectedTo(connector)) throw new Exceptions.InvalidOperationException("The connectors are not joined.");
            Refs.Remove(connector);
            connector.Refs.Remove(this);
            Owner.Document.Record(() => { Refs.Add(connector); connector.Refs.Add(this); });
        }

        /// <summary>The system the connector is in: one it was added to, or one reached through what it is joined to.</summary>
        public MEPSystem MEPSystem => MEPSystem.Of(this);

        internal Connector Template(Element owner)
        {
            var c = new Connector(owner, Id)
            {
                ConnectorType = ConnectorType, Domain = Domain, Shape = Shape, DuctSystemType = DuctSystemType, PipeSystemType = PipeSystemType,
                Direction = Direction, LocalFrame = LocalFrame, width = width, height = height, radius = radius, flow = flow,
            };
            return c;
        }

        internal XElement Save()
        {
            var x = new XElement("Connector", new XAttribute("id", Id), new XAttribute("type", ConnectorType), new XAttribute("domain", Domain), new XAttribute("shape", Shape),
                new XAttribute("duct", DuctSystemType), new XAttribute("pipe", PipeSystemType), new XAttribute("dir", Direction),
                new XAttribute("w", Xml.D(width)), new XAttribute("h", Xml.D(height)), new XAttribute("r", Xml.D(radius)), new XAttribute("flow", Xml.D(flow)),
                new XAttribute("o", Xml.P(LocalFrame.Origin)), new XAttribute("x", Xml.P(LocalFrame.BasisX)), new XAttribute("y", Xml.P(LocalFrame.BasisY)), new XAttribute("z", Xml.P(LocalFrame.BasisZ)));
            if (Refs.Count > 0) x.Add(new XAttribute("refs", string.Join(" ", Refs.Select(r => Xml.Id(r.Owner.Id) + ":" + r.Id))));
            return x;
        }

        internal static Connector Load(Element owner, XElement x)
        {
            Func<string, string> a = n => (string)x.Attribute(n);
            var c = new Connector(owner, int.Parse(a("id"), CultureInfo.InvariantCulture))
            {
                ConnectorType = (ConnectorType)Enum.Parse(typeof(ConnectorType), a("type")),
                Domain = (Domain)Enum.Parse(typeof(Domain), a("domain")),
                Shape = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), a("shape")),
                DuctSystemType = (DuctSystemType)Enum.Parse(typeof(DuctSystemType), a("duct")),
                PipeSystemType = (PipeSystemType)Enum.Parse(typeof(PipeSystemType), a("pipe")),
                Direction = (FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), a("dir")),
                width = Xml.D(a("w")), height = Xml.D(a("h")), radius = Xml.D(a("r")), flow = Xml.D(a("flow")),
                LocalFrame = new Transform(Xml.P(a("o")), Xml.P(a("x")), Xml.P(a("y")), Xml.P(a("z"))),
                pendingRefs = a("refs"),
            };
            return c;
        }

        public override string ToString() => Owner.Id + ":" + Id;
    }

    public class ConnectorSet : IEnumerable<Connector>
    {
        private readonly List<Connector> items = new List<Connector>();
        public ConnectorSet() { }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Insert(Connector connector) { if (connector == null || items.Contains(connector)) return false; items.Add(connector); return true; }
        public bool Erase(Connector connector) => items.Remove(connector);
        public bool Contains(Connector connector) => items.Contains(connector);
        public void Clear() => items.Clear();
        public IEnumerator<Connector> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConnectorManager
    {
        internal readonly List<Connector> list = new List<Connector>();
        internal ConnectorManager(Element owner) { Owner = owner; }
        public Element Owner { get; }

        public ConnectorSet Connectors
        {
            get { var set = new ConnectorSet(); foreach (Connector c in list) set.Insert(c); return set; }
        }

        public Connector Lookup(int index) => list.FirstOrDefault(c => c.Id == index);

        internal static List<Connector> Of(Element e) =>
            (e as MEPCurve)?.ConnectorManager.list ?? (e as FamilyInstance)?.MEPModel.ConnectorManager?.list;
    }

    /// <summary>A connector of a family document, which each instance of the family gets.</summary>
    public class ConnectorElement : Element
    {
        internal ConnectorElement(Document document) : base(document) { }

        internal Connector Definition { get; set; }
        public ConnectorProfileType Shape => Definition.Shape;
        public double Width { get => Definition.Width; set => Definition.Width = value; }
        public double Height { get => Definition.Height; set => Definition.Height = value; }
        public double Radius { get => Definition.Radius; set => Definition.Radius = value; }
        public Domain Domain => Definition.Domain;
        public XYZ Origin => Definition.LocalFrame.Origin;
        public Transform CoordinateSystem => Definition.LocalFrame;
        public XYZ Direction => Definition.LocalFrame.BasisZ;
        public FlowDirectionType FlowDirection { get => Definition.Direction; set => Definition.Direction = value; }
        public DuctSystemType DuctSystemType => Definition.DuctSystemType;
        public PipeSystemType PipeSystemType => Definition.PipeSystemType;
        public MEPSystemClassification SystemClassification =>
            Domain == Domain.DomainPiping ? (MEPSystemClassification)(int)Definition.PipeSystemType : (MEPSystemClassification)(int)Definition.DuctSystemType;

        private ElementId linked = ElementId.InvalidElementId;

        public ConnectorElement GetLinkedConnectorElement() => Document.GetElement(linked) as ConnectorElement;

        public void SetLinkedConnectorElement(ConnectorElement otherConnector)
        {
            if (otherConnector != null && (otherConnector == this || otherConnector.Document != Document || otherConnector.Domain != Domain))
                throw new Exceptions.ArgumentException("The connectors can't be linked.", "otherConnector");
            ElementId old = linked;
            Document.Record(() => linked = old);
            linked = otherConnector?.Id ?? ElementId.InvalidElementId;
        }

        public static ConnectorElement CreateDuctConnector(Document document, DuctSystemType ductSystemType, ConnectorProfileType profileShape, Reference planarFace) =>
            Create(document, Domain.DomainHvac, planarFace, c => { c.DuctSystemType = ductSystemType; c.Shape = profileShape; });

        public static ConnectorElement CreatePipeConnector(Document document, PipeSystemType pipeSystemType, Reference planarFace) =>
            Create(document, Domain.DomainPiping, planarFace, c => { c.PipeSystemType = pipeSystemType; c.Shape = ConnectorProfileType.Round; });

        /// <summary>A connector on a planar reference: at the plane's origin (or the referenced point), facing along its normal.</summary>
        private static ConnectorElement Create(Document document, Domain domain, Reference reference, Action<Connector> set)
        {
            if (!document.IsFamilyDocument) throw new Exceptions.ArgumentException("Connector elements are made in family documents.", "document");
            if (reference == null) throw new Exceptions.ArgumentNullException("planarFace");
            Plane plane = ReferenceGeometry.PlaneOf(document, reference);
            // Revit requires a reference to a planar face here. This stub also takes a reference
            // that resolves only to a point, and it then faces the connector along BasisZ with
            // BasisX as its x axis.
            XYZ origin = plane?.Origin ?? ReferenceGeometry.PointOf(document, reference) ?? throw new Exceptions.ArgumentException("The reference is not planar.", "planarFace");
            XYZ z = plane?.Normal ?? XYZ.BasisZ;
            XYZ x = plane?.XVec ?? XYZ.BasisX;
            var e = new ConnectorElement(document);
            e.Definition = new Connector(e, document.OfType<ConnectorElement>().Count() + 1) { Domain = domain, LocalFrame = new Transform(origin, x, z.CrossProduct(x), z) };
            set(e.Definition);
            return document.AddElement(e);
        }

        internal override void TransformBy(Transform t) => Definition.LocalFrame = t.Multiply(Definition.LocalFrame);

        internal override void CopyState(Element source) => Definition = Definition.Template(this);

        internal override void WriteData(XElement x)
        {
            x.Add(Definition.Save());
            if (linked != ElementId.InvalidElementId) x.SetAttributeValue("linked", Xml.Id(linked));
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Definition = Connector.Load(this, x.Element("Connector"));
            linked = Xml.Id((string)x.Attribute("linked"));
        }
    }

    /// <summary>A duct or pipe: a straight run with a connector at each end.</summary>
    public abstract class MEPCurve : HostObject
    {
        internal MEPCurve(Document document, Domain domain) : base(document)
        {
            ConnectorManager = new ConnectorManager(this);
            for (int i = 0; i < 2; i++) ConnectorManager.list.Add(new Connector(this, i) { Domain = domain });
            Seed(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, StorageType.Double, 0.0, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, StorageType.Double, 0.0,
                BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, StorageType.Double, 0.0, BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double, 0.0,
                BuiltInParameter.RBS_FRICTION, StorageType.Double, 0.0);
        }

        public ConnectorManager ConnectorManager { get; private set; }
        public double Diameter { get => get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble(); set => get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).Set(value); }
        public double Width { get => get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble(); set => get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set(value); }
        public double Height { get => get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble(); set => get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set(value); }
        public MEPSystem MEPSystem => ConnectorManager.list.Select(c => c.MEPSystem).FirstOrDefault(s => s != null);
        public MEPCurveType MEPCurveType => Document.GetElement(GetTypeId()) as MEPCurveType;

        internal override void CopyState(Element source)
        {
            ConnectorManager = new ConnectorManager(this);
            foreach (Connector c in ((MEPCurve)source).ConnectorManager.list) ConnectorManager.list.Add(c.Template(this));
        }

        internal override void WriteData(XElement x) { foreach (Connector c in ConnectorManager.list) x.Add(c.Save()); }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            ConnectorManager.list.Clear();
            foreach (XElement c in x.Elements("Connector")) ConnectorManager.list.Add(Connector.Load(this, c));
        }

        /// <summary>A run between two points, of the type and in the system type, with the type's shape on its ends.</summary>
        internal static T Create<T>(Document document, ElementId systemTypeId, ElementId typeId, ElementId levelId, XYZ start, XYZ end) where T : MEPCurve
        {
            var curve = (T)Document.NewBlank(document, typeof(T).FullName);
            curve.Location = new LocationCurve(Line.CreateBound(start, end));
            curve.SetTypeId(typeId);
            curve.LevelId = levelId;
            var type = document.GetElement(typeId) as MEPCurveType;
            var system = document.GetElement(systemTypeId) as MEPSystemType;
            foreach (Connector c in curve.ConnectorManager.list)
            {
                c.Shape = type?.Shape ?? ConnectorProfileType.Round;
                if (system != null) { c.DuctSystemType = (DuctSystemType)(int)system.SystemClassification; c.PipeSystemType = (PipeSystemType)(int)system.SystemClassification; }
            }
            document.AddElement(curve);
            return curve;
        }
    }

    public class MEPCurveType : ElementType
    {
        internal MEPCurveType(Document document) : base(document) { }
        public ConnectorProfileType Shape { get; internal set; } = ConnectorProfileType.Round;

        /// <summary>The fitting type that NewTransitionFitting places between runs of this type.</summary>
        internal ElementId Transition { get; set; } = ElementId.InvalidElementId;

        internal override void WriteData(XElement x) { x.SetAttributeValue("shape", Shape); x.SetAttributeValue("transition", Xml.Id(Transition)); }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Shape = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), (string)x.Attribute("shape"));
            Transition = Xml.Id((string)x.Attribute("transition"));
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
        internal Duct(Document document) : base(document, Domain.DomainHvac) { Category = document.GetCategory(BuiltInCategory.OST_DuctCurves); }

        /// <summary>A straight duct of the type between the points, in a system of the system type.</summary>
        public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            if (!(document.GetElement(ductTypeId) is DuctType)) throw new Exceptions.ArgumentException("The type is not a duct type.", "ductTypeId");
            if (systemTypeId != ElementId.InvalidElementId && !(document.GetElement(systemTypeId) is MechanicalSystemType))
                throw new Exceptions.ArgumentException("The type is not a duct system type.", "systemTypeId");
            if (startPoint.DistanceTo(endPoint) < 1.0 / 256) throw new Exceptions.ArgumentsInconsistentException("The duct is too short.");
            return Create<Duct>(document, systemTypeId, ductTypeId, levelId, startPoint, endPoint);
        }
    }

    public class DuctType : MEPCurveType
    {
        internal DuctType(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_DuctCurves); }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        internal Pipe(Document document) : base(document, Domain.DomainPiping) { Category = document.GetCategory(BuiltInCategory.OST_PipeCurves); }
    }

    public class PipeType : MEPCurveType
    {
        internal PipeType(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_PipeCurves); }
    }
}
