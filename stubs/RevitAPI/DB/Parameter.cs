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
        /// <summary>
        /// A parameter that is not built in gets an id hashed from its definition's name here. In
        /// Revit, such a parameter's id is the id of its parameter element in the document.
        /// </summary>
        public ElementId Id => Definition is InternalDefinition d ? new ElementId(d.BuiltInParameter) : new ElementId(Definition.Name.GetHashCode() & 0x7fffffff);

        internal object RawValue => value;

        internal void SetRawQuiet(object newValue) => value = newValue;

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
                // Numbers come out as plain invariant-culture text of the stored value in internal
                // units. Revit's AsValueString formats them in the document's display units
                // instead.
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
                // The text is read as an invariant-culture number and stored as it is, in internal
                // units. Revit reads value strings in the document's display units.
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
        /// <summary>
        /// Insert appends a parameter even when the set already holds it, and it always returns
        /// true. The Revit set does not add an item it already holds and returns false for it.
        /// </summary>
        public bool Insert(Parameter p) { items.Add(p); return true; }
        public bool Contains(Parameter p) => items.Contains(p);
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public abstract class Definition
    {
        /// <summary>How values of a parameter type are stored.</summary>
        internal static StorageType StorageOf(ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Text: case ParameterType.URL: return StorageType.String;
                case ParameterType.Integer: case ParameterType.YesNo: return StorageType.Integer;
                case ParameterType.Material: case ParameterType.FamilyType: return StorageType.ElementId;
                case ParameterType.Invalid: return StorageType.None;
                default: return StorageType.Double;
            }
        }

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
        // The numbers the add-ins write themselves: the visibility of an element, and the
        // "always vertical" and "work plane-based" switches of a family.
        IS_VISIBLE_PARAM = -1006205,
        FAMILY_ALWAYS_VERTICAL = -1012808,
        FAMILY_WORK_PLANE_BASED = -1012833,
        // The others are the stand-in's own numbers.
        ALL_MODEL_TYPE_COMMENTS = -1150001,
        BLEND_END_PARAM = -1150002,
        BLEND_START_PARAM = -1150003,
        CONNECTOR_BASE_CONNECTOR_ID = -1150004,
        CURVE_IS_REFERENCE = -1150005,
        DIMENSION_TEXT_SIZE = -1150006,
        DIM_IS_ARC_FILLED = -1150007,
        EXTRUSION_END_PARAM = -1150008,
        EXTRUSION_START_PARAM = -1150009,
        FAMILY_ALLOW_CUT_WITH_VOIDS = -1150010,
        FAMILY_CONTENT_PART_TYPE = -1150011,
        FAMILY_LEVEL_PARAM = -1150012,
        GEOM_NOT_REF_VIS = -1150013,
        INSTANCE_ELEVATION_PARAM = -1150014,
        KEYNOTE_PARAM = -1150015,
        LEADER_OFFSET_SHEET = -1150016,
        RBS_CURVE_DIAMETER_PARAM = -1150017,
        RBS_CURVE_HEIGHT_PARAM = -1150018,
        RBS_CURVE_WIDTH_PARAM = -1150019,
        RBS_DUCT_FLOW_PARAM = -1150020,
        RBS_DUCT_STATIC_PRESSURE_RISE_PARAM = -1150021,
        RBS_FRICTION = -1150022,
        TEXT_ALIGN_HORZ = -1150023,
        TEXT_ALIGN_VERT = -1150024,
        TEXT_BACKGROUND = -1150025,
        TEXT_BOX_VERT_ALIGN = -1150026,
        TEXT_BOX_VISIBILITY = -1150027,
        TEXT_COLOR = -1150028,
        TEXT_FONT = -1150029,
        TEXT_IN_ELEMENT_VISIBILITY = -1150030,
        TEXT_REVEAL_HIDDEN = -1150031,
        TEXT_ROTATION_ANGLE = -1150032,
        TEXT_SHOW_BORDER = -1150033,
        TEXT_SIZE = -1150034,
        TEXT_STYLE_UNDERLINE = -1150035,
        TEXT_TEXT = -1150036,
        TEXT_WIDTH_SCALE = -1150037,
        UI_VISIBLE = -1150038,
        VIEW_FIXED_SKETCH_PLANE = -1150039,
    }

    /// <summary>Groups of parameters: PG_CONSTRUCTION and PG_DATA keep the numbers the add-ins write.</summary>
    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_CONSTRUCTION = -5000101,
        PG_DATA = -5000104,
        PG_ANALYSIS_RESULTS = -5000201,
        PG_GENERAL = -5000202,
        PG_GEOMETRY = -5000203,
        PG_MATERIALS = -5000204,
        PG_TEXT = -5000205,
        PG_VISIBILITY = -5000206,
        PG_IDENTITY_DATA = -5000207,
        PG_MECHANICAL = -5000208,
        PG_CONSTRAINTS = -5000209,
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
        HVACAirflow = 11,
        HVACPressure = 12,
        HVACPower = 13,
        HVACTemperature = 14,
        PipingFlow = 15,
        HVACVelocity = 16,
        Mass = 17,
        FamilyType = 18,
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
        public DefinitionGroup OwnerGroup { get; internal set; }
    }
}
