// Stand-in for the host's Revit API (not the host's code): building-services systems.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
        internal MEPSystem(Document document) : base(document) { }

        /// <summary>Elements of an electrical circuit.</summary>
        internal List<ElementId> Members = new List<ElementId>();

        /// <summary>The connectors added to the system ("element id:connector id").</summary>
        internal List<string> Added = new List<string>();

        private string baseConnector;

        private static string Key(Connector c) => Xml.Id(c.Owner.Id) + ":" + c.Id;

        private Connector Resolve(string key)
        {
            string[] f = key.Split(':');
            return ConnectorManager.Of(Document.GetElement(Xml.Id(f[0])))?.FirstOrDefault(c => c.Id == int.Parse(f[1]));
        }

        internal Domain Domain => this is Plumbing.PipingSystem ? Domain.DomainPiping : this is Electrical.ElectricalSystem ? Domain.DomainElectrical : Domain.DomainHvac;

        /// <summary>Adds the connectors (of the system's domain, in no other system) to the system.</summary>
        public void Add(ConnectorSet connectors)
        {
            if (connectors == null || connectors.IsEmpty) throw new Exceptions.ArgumentException("There are no connectors.", "connectors");
            foreach (Connector c in connectors)
            {
                if (c.Domain != Domain) throw new Exceptions.ArgumentException("A connector is of another domain than the system.", "connectors");
                MEPSystem other = c.MEPSystem;
                if (other != null && other != this) throw new Exceptions.ArgumentException("A connector is in another system already.", "connectors");
            }
            var old = Added.ToList();
            Document.Record(() => Added = old);
            foreach (Connector c in connectors) if (!Added.Contains(Key(c))) Added.Add(Key(c));
        }

        /// <summary>The equipment connector the system starts from.</summary>
        public Connector BaseEquipmentConnector
        {
            get => baseConnector == null ? null : Resolve(baseConnector);
            set
            {
                if (value != null && !(value.Owner is FamilyInstance)) throw new Exceptions.ArgumentException("The connector is not of equipment.", "BaseEquipmentConnector");
                string old = baseConnector;
                Document.Record(() => baseConnector = old);
                baseConnector = value == null ? null : Key(value);
            }
        }

        /// <summary>The elements of the system: owners of its connectors and of all joined to them through runs and fittings.</summary>
        public ElementSet Elements
        {
            get
            {
                var set = new ElementSet();
                foreach (Connector c in Network()) if (c.Owner != null && !(c.Owner is MEPSystem)) set.Insert(c.Owner);
                foreach (ElementId id in Members) if (Document.GetElement(id) is Element e) set.Insert(e);
                return set;
            }
        }

        /// <summary>The connectors reached from those added (and the base connector), passing through runs, fittings and accessories.</summary>
        internal HashSet<Connector> Network()
        {
            var seen = new HashSet<Connector>();
            var queue = new Queue<Connector>(Added.Concat(baseConnector == null ? new string[0] : new[] { baseConnector }).Select(Resolve).Where(c => c != null));
            while (queue.Count > 0)
            {
                Connector c = queue.Dequeue();
                if (!seen.Add(c)) continue;
                foreach (Connector r in c.Refs) queue.Enqueue(r);
                if (PassesFlow(c.Owner))
                    foreach (Connector sibling in ConnectorManager.Of(c.Owner) ?? new List<Connector>()) queue.Enqueue(sibling);
            }
            return seen;
        }

        private static bool PassesFlow(Element e)
        {
            if (e is MEPCurve) return true;
            int category = e.Category?.Id.IntegerValue ?? 0;
            return category == (int)BuiltInCategory.OST_DuctFitting || category == (int)BuiltInCategory.OST_PipeFitting ||
                   category == (int)BuiltInCategory.OST_DuctAccessory || category == (int)BuiltInCategory.OST_PipeAccessory;
        }

        internal static MEPSystem Of(Connector connector) =>
            connector.Owner.Document.OfType<MEPSystem>().FirstOrDefault(s => s.Domain == connector.Domain && s.Network().Contains(connector));

        internal override void CopyState(Element source) { Members = Members.ToList(); Added = Added.ToList(); }

        internal override void WriteData(XElement x)
        {
            x.Add(new XAttribute("added", string.Join(" ", Added)), new XAttribute("members", string.Join(" ", Members.Select(Xml.Id))));
            if (baseConnector != null) x.SetAttributeValue("base", baseConnector);
        }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            Added = ((string)x.Attribute("added") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            Members = ((string)x.Attribute("members") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Xml.Id).ToList();
            baseConnector = (string)x.Attribute("base");
        }
    }

    public class MEPSystemType : ElementType
    {
        internal MEPSystemType(Document document) : base(document) { }
        public MEPSystemClassification SystemClassification { get; internal set; }
        /// <summary>Temperature of the fluid, in kelvin.</summary>
        public double FluidTemperature { get; set; } = 293.15;

        internal override void WriteData(XElement x) { x.SetAttributeValue("classification", SystemClassification); x.SetAttributeValue("temperature", Xml.D(FluidTemperature)); }

        internal override void ReadData(XElement x, Dictionary<string, Definition> shared)
        {
            SystemClassification = (MEPSystemClassification)Enum.Parse(typeof(MEPSystemClassification), (string)x.Attribute("classification"));
            FluidTemperature = Xml.D((string)x.Attribute("temperature"));
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>Duct system types: the matching MEPSystemClassification values are equal.</summary>
    public enum DuctSystemType
    {
        UndefinedSystemType = 0,
        SupplyAir = 1,
        ReturnAir = 2,
        ExhaustAir = 3,
        OtherAir = 22,
    }

    public class MechanicalSystem : MEPSystem
    {
        internal MechanicalSystem(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_DuctSystem); }

        /// <summary>The duct system type of the system's type.</summary>
        public DuctSystemType SystemType => (DuctSystemType)(int)((Document.GetElement(GetTypeId()) as MEPSystemType)?.SystemClassification ?? 0);

        /// <summary>A new duct system of the type.</summary>
        public static MechanicalSystem Create(Document document, ElementId typeId, string name)
        {
            if (!(document.GetElement(typeId) is MechanicalSystemType)) throw new Exceptions.ArgumentException("The type is not a duct system type.", "typeId");
            var system = new MechanicalSystem(document);
            system.SetTypeId(typeId);
            document.AddElement(system);
            system.Name = string.IsNullOrEmpty(name) ? "Mechanical System " + document.OfType<MechanicalSystem>().Count() : name;
            return system;
        }
    }

    public class MechanicalSystemType : MEPSystemType
    {
        internal MechanicalSystemType(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_DuctSystem); }

        /// <summary>A new duct system type of the classification; the name must be free.</summary>
        public static MechanicalSystemType Create(Document document, DuctSystemType systemType, string name)
        {
            if (systemType == DuctSystemType.UndefinedSystemType) throw new Exceptions.ArgumentException("The system type is not defined.", "systemType");
            if (document.OfType<MechanicalSystemType>().Any(t => t.Name == name)) throw new Exceptions.ArgumentException("A system type of this name exists already.", "name");
            var type = new MechanicalSystemType(document) { SystemClassification = (MEPSystemClassification)(int)systemType };
            document.AddElement(type);
            type.Name = name;
            return type;
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>Pipe system types: the matching MEPSystemClassification values are equal.</summary>
    public enum PipeSystemType
    {
        UndefinedSystemType = 0,
        SupplyHydronic = 7,
        ReturnHydronic = 8,
        DomesticHotWater = 16,
        DomesticColdWater = 17,
        Sanitary = 18,
        OtherPipe = 26,
    }

    public class PipingSystem : MEPSystem
    {
        internal PipingSystem(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_PipingSystem); }
        public PipeSystemType SystemType => (PipeSystemType)(int)((Document.GetElement(GetTypeId()) as MEPSystemType)?.SystemClassification ?? 0);
    }

    public class PipingSystemType : MEPSystemType
    {
        internal PipingSystemType(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_PipingSystem); }
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class ElectricalSystem : MEPSystem
    {
        internal ElectricalSystem(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_ElectricalCircuit); }
        public string CircuitNumber { get; internal set; }
        internal override void WriteData(XElement x) { base.WriteData(x); x.SetAttributeValue("circuit", CircuitNumber); }
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) { base.ReadData(x, shared); CircuitNumber = (string)x.Attribute("circuit"); }
    }

    public class ElectricalSystemSet : System.Collections.IEnumerable
    {
        private readonly List<ElectricalSystem> items = new List<ElectricalSystem>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        /// <summary>
        /// Insert appends a system even when the set already holds it, and it always returns true.
        /// The Revit set does not add an item it already holds and returns false for it.
        /// </summary>
        public bool Insert(ElectricalSystem system) { items.Add(system); return true; }
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4, UnknownFraming = 5 }
}

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>Holds the namespace, which the add-ins name in using directives only.</summary>
    internal static class NamespaceAnchor { }
}

namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>Holds the namespace, which the add-ins name in using directives only.</summary>
    internal static class NamespaceAnchor { }
}

namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    /// <summary>Holds the namespace, which the add-ins name in using directives only.</summary>
    internal static class NamespaceAnchor { }
}
