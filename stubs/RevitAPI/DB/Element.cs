// Stand-in for the host's Revit API (not the host's code): elements of the in-memory document.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class Element : IDisposable
    {
        private string name = string.Empty;
        private Category category;
        private ElementId typeId = ElementId.InvalidElementId;
        internal readonly List<Parameter> parameterList = new List<Parameter>();
        internal readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

        internal Element(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public string UniqueId { get; internal set; } = Guid.NewGuid().ToString();
        public bool IsValidObject => Id != ElementId.InvalidElementId && Document.Contains(this);
        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
        public Location Location { get; internal set; }
        public bool Pinned { get; set; }

        public virtual string Name
        {
            get => name;
            set { string old = name; Document.Record(() => name = old); name = value; }
        }

        public Category Category
        {
            get => category;
            internal set => category = value;
        }

        public ElementId GetTypeId() => typeId;

        internal void SetTypeId(ElementId id) => typeId = id;

        public ElementId ChangeTypeId(ElementId newTypeId)
        {
            ElementId old = typeId;
            Document.Record(() => typeId = old);
            typeId = newTypeId;
            return Id;
        }

        public ParameterSet Parameters
        {
            get { var set = new ParameterSet(); foreach (var p in parameterList) set.Insert(p); return set; }
        }

        public IList<Parameter> GetOrderedParameters() => parameterList.ToList();

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterList.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);

        public Parameter get_Parameter(Guid guid) =>
            parameterList.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter get_Parameter(Definition definition) =>
            parameterList.FirstOrDefault(p => p.Definition == definition || p.Definition.Name == definition.Name);

        public Parameter LookupParameter(string name) =>
            parameterList.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) =>
            parameterList.Where(p => p.Definition.Name == name).ToList();

        /// <summary>Adds a parameter to the element (used by the stand-in itself and the host).</summary>
        internal Parameter AddParameter(Definition definition, StorageType storageType, object value = null, bool readOnly = false)
        {
            var p = new Parameter(this, definition, storageType, readOnly);
            if (value != null) p.SetRaw(value);
            parameterList.Add(p);
            Document.Record(() => parameterList.Remove(p));
            return p;
        }

        internal Parameter AddBuiltInParameter(BuiltInParameter id, StorageType storageType, object value = null, bool readOnly = false) =>
            AddParameter(new InternalDefinition(id), storageType, value, readOnly);

        public Entity GetEntity(Schema schema)
        {
            if (schema == null) throw new Exceptions.ArgumentNullException("schema");
            return entities.TryGetValue(schema.GUID, out Entity e) ? new Entity(e) : new Entity();
        }

        public void SetEntity(Entity entity)
        {
            if (entity == null) throw new Exceptions.ArgumentNullException("entity");
            if (!entity.IsValid()) throw new Exceptions.ArgumentException("The entity is not valid.");
            Guid key = entity.SchemaGUID;
            entities.TryGetValue(key, out Entity old);
            Document.Record(() => { if (old == null) entities.Remove(key); else entities[key] = old; });
            entities[key] = new Entity(entity);
        }

        public bool DeleteEntity(Schema schema)
        {
            if (!entities.TryGetValue(schema.GUID, out Entity old)) return false;
            Document.Record(() => entities[schema.GUID] = old);
            return entities.Remove(schema.GUID);
        }

        public IList<Guid> GetEntitySchemaGuids() => entities.Keys.ToList();

        /// <summary>The element's extent, or null where it has no geometry.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            BoundingBoxXYZ box = ComputeBoundingBox();
            return box;
        }

        internal BoundingBoxXYZ Extent { get; set; }

        internal virtual BoundingBoxXYZ ComputeBoundingBox()
        {
            if (Extent != null) return Extent;
            if (Location is LocationPoint lp)
                return new BoundingBoxXYZ { Min = lp.Point, Max = lp.Point };
            if (Location is LocationCurve lc)
            {
                var o = new Outline(lc.Curve.GetEndPoint(0), lc.Curve.GetEndPoint(0));
                foreach (XYZ p in lc.Curve.Tessellate()) o.AddPoint(p);
                return new BoundingBoxXYZ { Min = o.MinimumPoint, Max = o.MaximumPoint };
            }
            return null;
        }

        public void Dispose() { }

        public override string ToString() => GetType().Name + " " + Id + " \"" + Name + "\"";
    }

    public class ElementType : Element
    {
        internal ElementType(Document document) : base(document) { }
        public string FamilyName => this is FamilySymbol fs && fs.Family != null ? fs.Family.Name : GetType().Name;
    }

    public class HostObject : Element
    {
        internal HostObject(Document document) : base(document) { }
    }

    public abstract class Instance : Element
    {
        internal Instance(Document document) : base(document) { }
        public Transform GetTransform()
        {
            XYZ origin = Location is LocationPoint lp ? lp.Point : XYZ.Zero;
            double rotation = Location is LocationPoint lpr ? lpr.Rotation : 0;
            return Transform.CreateTranslation(origin).Multiply(Transform.CreateRotation(XYZ.BasisZ, rotation));
        }
    }

    public class Level : Element
    {
        internal Level(Document document) : base(document) { }
        public double Elevation { get; set; }
        public double ProjectElevation => Elevation;

        public static Level Create(Document document, double elevation)
        {
            var level = new Level(document) { Elevation = elevation };
            level.Category = document.GetCategory(BuiltInCategory.OST_Levels);
            document.AddElement(level);
            level.Name = "Level " + document.OfType<Level>().Count();
            return level;
        }
    }

    public abstract class Location
    {
        public virtual bool Move(XYZ translation) => false;
        public virtual bool Rotate(Line axis, double angle) => false;
    }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; set; }
        public double Rotation { get; internal set; }

        public override bool Move(XYZ translation) { Point = Point.Add(translation); return true; }

        public override bool Rotate(Line axis, double angle)
        {
            Point = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin).OfPoint(Point);
            Rotation += angle;
            return true;
        }
    }

    public class LocationCurve : Location
    {
        internal LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }

        public override bool Move(XYZ translation) { Curve = Curve.CreateTransformed(Transform.CreateTranslation(translation)); return true; }

        public override bool Rotate(Line axis, double angle)
        {
            Curve = Curve.CreateTransformed(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
            return true;
        }
    }

    public class Reference
    {
        internal Reference(ElementId elementId, int index = -1) { ElementId = elementId; Index = index; }
        public Reference(Element element) : this(element.Id) { }
        public ElementId ElementId { get; }
        public ElementId LinkedElementId => ElementId.InvalidElementId;
        internal int Index { get; }
        public XYZ GlobalPoint { get; internal set; }
        public string ConvertToStableRepresentation(Document document) => ElementId + ":" + Index;
    }

    public class ElementSet : System.Collections.IEnumerable
    {
        private readonly List<Element> items = new List<Element>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Insert(Element element) { if (items.Contains(element)) return false; items.Add(element); return true; }
        public bool Erase(Element element) => items.Remove(element);
        public bool Contains(Element element) => items.Contains(element);
        public void Clear() => items.Clear();
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
        public ElementSetIterator ForwardIterator() => new ElementSetIterator(items);
    }

    public class ElementSetIterator : System.Collections.IEnumerator
    {
        private readonly List<Element> items;
        private int index = -1;
        internal ElementSetIterator(List<Element> items) { this.items = items; }
        public object Current => items[index];
        public bool MoveNext() => ++index < items.Count;
        public void Reset() => index = -1;
    }
}
