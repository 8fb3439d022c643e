// Stand-in for the host's Revit API (not the host's code): parameters and their definitions.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object value;

        internal Parameter(Element element, Definition definition, StorageType storageType, bool readOnly)
        {
            Element = element; Definition = definition; StorageType = storageType; IsReadOnly = readOnly;
        }

        public Element Element { get; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; internal set; }
        public bool HasValue => value != null;
        public bool IsShared => Definition is ExternalDefinition;
        public Guid GUID => Definition is ExternalDefinition e ? e.GUID : throw new Exceptions.InvalidOperationException("The parameter is not a shared parameter.");
        public ElementId Id => Definition is InternalDefinition d ? new ElementId(d.BuiltInParameter) : new ElementId(Definition.Name.GetHashCode() & 0x7fffffff);

        internal object RawValue => value;

        internal void SetRaw(object newValue)
        {
            object old = value;
            Element.Document.Record(() => value = old);
            value = newValue;
        }

        public double AsDouble() => value is double d ? d : value is int i ? i : 0.0;
        public int AsInteger() => value is int i ? i : 0;
        public string AsString() => StorageType == StorageType.String ? value as string : null;
        public ElementId AsElementId() => value as ElementId ?? ElementId.InvalidElementId;

        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double: return AsDouble().ToString(CultureInfo.InvariantCulture);
                case StorageType.Integer: return AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    Element e = Element.Document.GetElement(AsElementId());
                    return e == null ? AsElementId().ToString() : e.Name;
                default: return AsString();
            }
        }

        private bool SetChecked(StorageType expected, object newValue)
        {
            if (IsReadOnly) throw new Exceptions.InvalidOperationException("The parameter is read-only.");
            if (StorageType != expected) return false;
            SetRaw(newValue);
            return true;
        }

        public bool Set(double newValue) => SetChecked(StorageType.Double, newValue);
        public bool Set(int newValue) => SetChecked(StorageType.Integer, newValue);
        public bool Set(string newValue) => SetChecked(StorageType.String, newValue);
        public bool Set(ElementId newValue) => SetChecked(StorageType.ElementId, newValue);

        public bool SetValueString(string text)
        {
            switch (StorageType)
            {
                case StorageType.Double: return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && Set(d);
                case StorageType.Integer: return int.TryParse(text, out int i) && Set(i);
                case StorageType.String: return Set(text);
                default: return false;
            }
        }

        public override string ToString() => Definition.Name + " = " + AsValueString();
    }

    public class ParameterSet : System.Collections.IEnumerable
    {
        private readonly List<Parameter> items = new List<Parameter>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Insert(Parameter p) { items.Add(p); return true; }
        public bool Contains(Parameter p) => items.Contains(p);
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public abstract class Definition
    {
        public string Name { get; internal set; }
        public virtual ParameterType ParameterType { get; internal set; }
        public BuiltInParameterGroup ParameterGroup { get; internal set; } = BuiltInParameterGroup.INVALID;
        public override string ToString() => Name;
    }

    /// <summary>A parameter the host defines itself.</summary>
    public class InternalDefinition : Definition
    {
        internal InternalDefinition(BuiltInParameter builtInParameter)
        {
            BuiltInParameter = builtInParameter;
            Name = builtInParameter.ToString();
        }

        internal InternalDefinition(string name, ParameterType type)
        {
            BuiltInParameter = BuiltInParameter.INVALID;
            Name = name;
            ParameterType = type;
        }

        public BuiltInParameter BuiltInParameter { get; }
        public bool Visible => true;
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
    }

    public enum BuiltInParameterGroup
    {
        INVALID = -1,
    }

    public enum ParameterType
    {
        Invalid = 0,
        Text = 1,
        Integer = 2,
        Number = 3,
        Length = 4,
        Area = 5,
        Volume = 6,
        Angle = 7,
        URL = 8,
        Material = 9,
        YesNo = 10,
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>A shared parameter, known by its GUID.</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, Guid guid, ParameterType type)
        {
            Name = name; GUID = guid; ParameterType = type;
        }

        public Guid GUID { get; }
        public bool Visible { get; internal set; } = true;
        public string Description { get; internal set; } = string.Empty;
    }
}
