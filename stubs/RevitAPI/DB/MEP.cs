// Stand-in for the host's Revit API (not the host's code): building-services systems.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
        internal MEPSystem(Document document) : base(document) { }
        internal readonly List<ElementId> Members = new List<ElementId>();
    }

    public class MEPSystemType : ElementType
    {
        internal MEPSystemType(Document document) : base(document) { }
        public MEPSystemClassification SystemClassification { get; internal set; }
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
        public DuctSystemType SystemType { get; internal set; }
    }

    public class MechanicalSystemType : MEPSystemType
    {
        internal MechanicalSystemType(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_DuctSystem); }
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
        public PipeSystemType SystemType { get; internal set; }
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
    }

    public class ElectricalSystemSet : System.Collections.IEnumerable
    {
        private readonly List<ElectricalSystem> items = new List<ElectricalSystem>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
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
