// Stand-in for the host's Revit API (not the host's code): elements of the in-memory document.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class Element : IDisposable
    {
        private string name = string.Empty;
        private Category category;
        private ElementId typeId = ElementId.InvalidElementId;
        internal List<Parameter> parameterList = new List<Parameter>();
        internal Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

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
            // The setter takes any string, including empty or null, unlike Revit, which throws an
            // ArgumentException for an invalid name, such as one with prohibited characters.
            set { string old = name; Document.Record(() => name = old); name = value; }
        }

        public Category Category
        {
            get => category;
            internal set => category = value;
        }

        public ElementId GetTypeId() => typeId;

        internal void SetTypeId(ElementId id) => typeId = id;

        /// <summary>
        /// Any id is accepted and the element keeps its own Id, unlike Revit, which throws when the
        /// new type is not valid for the element.
        /// </summary>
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
            // A null schema fails here with a NullReferenceException, unlike Revit, which throws
            // an ArgumentNullException as GetEntity and SetEntity do in this stub.
            if (!entities.TryGetValue(schema.GUID, out Entity old)) return false;
            Document.Record(() => entities[schema.GUID] = old);
            return entities.Remove(schema.GUID);
        }

        public IList<Guid> GetEntitySchemaGuids() => entities.Keys.ToList();

        /// <summary>The element's geometry: a solid for the forms of a family, null for other elements.</summary>
        public GeometryElement get_Geometry(Options options)
        {
            if (options == null) throw new Exceptions.ArgumentNullException("options");
            // Beyond the null check the options are not read, unlike Revit, where they set the
            // detail level and view and whether references are computed.
            Solid solid = BuildSolid();
            if (solid == null) return null;
            solid.OwnerId = Id;
            return new GeometryElement(new List<GeometryObject> { solid });
        }

        internal virtual Solid BuildSolid() => null;

        /// <summary>The element's extent, or null where it has no geometry.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            // The view argument is ignored, so the model extent always comes back; in Revit a
            // non-null view gives the element's extent in that view.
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

        /// <summary>Moves and turns the element's geometry (its location here; subclasses add their own).</summary>
        internal virtual void TransformBy(Transform t)
        {
            if (Location is LocationPoint lp)
            {
                lp.Point = t.OfPoint(lp.Point);
                XYZ x = t.OfVector(Transform.CreateRotation(XYZ.BasisZ, lp.Rotation).OfVector(XYZ.BasisX));
                lp.Rotation = XYZ.BasisX.AngleOnPlaneTo(x, XYZ.BasisZ);
            }
            else if (Location is LocationCurve lc) lc.Curve = lc.Curve.CreateTransformed(t);
        }

        /// <summary>Whether the element goes when the other one is deleted (beyond types, instances and views).</summary>
        internal virtual bool DependsOn(Element other) => false;

        /// <summary>A copy for the same document, not yet added: its own parameters, entities and location.</summary>
        internal Element Clone()
        {
            var copy = (Element)MemberwiseClone();
            copy.Id = ElementId.InvalidElementId;
            copy.UniqueId = Guid.NewGuid().ToString();
            copy.parameterList = new List<Parameter>();
            foreach (Parameter p in parameterList)
            {
                var cp = new Parameter(copy, p.Definition, p.StorageType, p.IsReadOnly);
                cp.SetRawQuiet(p.RawValue);
                copy.parameterList.Add(cp);
            }
            copy.entities = entities.ToDictionary(kv => kv.Key, kv => new Entity(kv.Value));
            copy.Location = Location?.Copy();
            copy.CopyState(this);
            return copy;
        }

        /// <summary>The element's own state in the XML form (see Xml).</summary>
        internal virtual void WriteData(XElement x) { }

        /// <summary>Reads what WriteData wrote; every element of the document exists by then.</summary>
        internal virtual void ReadData(XElement x, Dictionary<string, Definition> shared) { }

        internal void SetNameQuiet(string value) => name = value;

        /// <summary>After a copy is added: points references among the copied elements at their copies, copies owned parts.</summary>
        internal virtual void AfterCopy(Dictionary<ElementId, ElementId> copies, Transform t) { }

        /// <summary>Deep-copies what a subclass holds by reference (called on the copy).</summary>
        internal virtual void CopyState(Element source) { }

        /// <summary>Adds the built-in parameters the element kind carries, where missing.</summary>
        internal void Seed(params object[] idStorageValue)
        {
            for (int i = 0; i + 2 < idStorageValue.Length; i += 3)
                if (get_Parameter((BuiltInParameter)idStorageValue[i]) == null)
                    AddBuiltInParameter((BuiltInParameter)idStorageValue[i], (StorageType)idStorageValue[i + 1], idStorageValue[i + 2]);
        }
    }

    public class ElementType : Element
    {
        internal ElementType(Document document) : base(document) { }
        public string FamilyName => this is FamilySymbol fs && fs.Family != null ? fs.Family.Name : GetType().Name;

        /// <summary>A copy of the type under a new name, with the same parameter values.</summary>
        public virtual ElementType Duplicate(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new Exceptions.ArgumentException("The name is empty.", "name");
            if (Document.OfType<ElementType>().Any(t => t.GetType() == GetType() && t.Name == name && t.FamilyName == FamilyName))
                throw new Exceptions.ArgumentException("A type of this name exists already.", "name");
            var copy = (ElementType)Clone();
            Document.AddElement(copy);
            copy.Name = name;
            return copy;
        }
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
        /// <summary>
        /// Always the same value as Elevation here; in Revit the two can differ, since Elevation
        /// follows the level type's elevation base while this one is measured from the project
        /// origin.
        /// </summary>
        public double ProjectElevation => Elevation;

        internal override void WriteData(XElement x) => x.SetAttributeValue("elevation", Xml.D(Elevation));
        internal override void ReadData(XElement x, Dictionary<string, Definition> shared) => Elevation = Xml.D((string)x.Attribute("elevation"));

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
        internal abstract Location Copy();
    }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; set; }
        public double Rotation { get; internal set; }

        public override bool Move(XYZ translation) { Point = Point.Add(translation); return true; }
        internal override Location Copy() => new LocationPoint(Point) { Rotation = Rotation };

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
        internal override Location Copy() => new LocationCurve(Curve);

        public override bool Rotate(Line axis, double angle)
        {
            Curve = Curve.CreateTransformed(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
            return true;
        }
    }

    public class Reference
    {
        /// <summary>Index of a reference to the centre of an arc or ellipse (0 and 1 are the curve's ends).</summary>
        internal const int CenterIndex = 2;
        /// <summary>Indexes from here on are faces of the element's geometry, in the order its solid lists them.</summary>
        internal const int FaceIndex = 100;

        internal Reference(ElementId elementId, int index = -1) { ElementId = elementId; Index = index; }
        public Reference(Element element) : this(element.Id) { }
        public ElementId ElementId { get; }
        /// <summary>
        /// Always the invalid id in this stub; in Revit a reference to an element in a linked
        /// document carries that element's id here.
        /// </summary>
        public ElementId LinkedElementId => ElementId.InvalidElementId;
        internal int Index { get; }
        public XYZ GlobalPoint { get; internal set; }
        /// <summary>
        /// Builds the string from the integer id and index and ignores the document, unlike Revit,
        /// whose stable representations are built on unique ids.
        /// </summary>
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
