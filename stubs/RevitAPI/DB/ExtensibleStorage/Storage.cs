// Stand-in for the host's Revit API (not the host's code): extensible storage. Schemas are
// registered for the session; entities are copied in and out of elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public = 1, Vendor = 2, Application = 3 }

    public enum ContainerType { Simple = 0, Array = 1, Map = 2 }

    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
        private readonly List<Field> fields = new List<Field>();

        internal Schema(SchemaBuilder builder)
        {
            GUID = builder.Guid;
            SchemaName = builder.Name;
            VendorId = builder.Vendor;
            Documentation = builder.Documentation;
            ReadAccessLevel = builder.ReadAccess;
            WriteAccessLevel = builder.WriteAccess;
            foreach (FieldBuilder fb in builder.Fields) fields.Add(new Field(this, fb));
        }

        public Guid GUID { get; }
        public string SchemaName { get; }
        public string VendorId { get; }
        public string Documentation { get; }
        public AccessLevel ReadAccessLevel { get; }
        public AccessLevel WriteAccessLevel { get; }

        public static Schema Lookup(Guid guid) => registry.TryGetValue(guid, out Schema s) ? s : null;
        public static IList<Schema> ListSchemas() => registry.Values.ToList();
        internal static void Register(Schema schema) => registry[schema.GUID] = schema;

        public IList<Field> ListFields() => fields.ToList();
        public Field GetField(string fieldName) => fields.FirstOrDefault(f => f.FieldName == fieldName);
    }

    public class SchemaBuilder
    {
        internal readonly List<FieldBuilder> Fields = new List<FieldBuilder>();
        private bool finished;

        public SchemaBuilder(Guid guid)
        {
            if (Schema.Lookup(guid) != null)
                throw new Exceptions.ArgumentException("A schema with this GUID already exists.", "guid");
            Guid = guid;
        }

        internal Guid Guid { get; }
        internal string Name { get; private set; }
        internal string Vendor { get; private set; }
        internal string Documentation { get; private set; }
        internal AccessLevel ReadAccess { get; private set; } = AccessLevel.Public;
        internal AccessLevel WriteAccess { get; private set; } = AccessLevel.Public;

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            if (string.IsNullOrEmpty(schemaName) || !schemaName.All(c => char.IsLetterOrDigit(c) || c == '_') || char.IsDigit(schemaName[0]))
                throw new Exceptions.ArgumentException("The schema name is not a valid identifier.", "schemaName");
            Name = schemaName; return this;
        }

        public SchemaBuilder SetVendorId(string vendorId) { Vendor = vendorId; return this; }
        public SchemaBuilder SetDocumentation(string documentation) { Documentation = documentation; return this; }
        public SchemaBuilder SetReadAccessLevel(AccessLevel level) { ReadAccess = level; return this; }
        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) { WriteAccess = level; return this; }

        /// <summary>
        /// Any field type is accepted by this stub. Revit throws for value types outside its
        /// supported set (bool, byte, short, int, float, double, string, Guid, ElementId, XYZ, UV
        /// and Entity).
        /// </summary>
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => Add(new FieldBuilder(fieldName, ContainerType.Simple, null, fieldType));
        public FieldBuilder AddArrayField(string fieldName, Type fieldType) => Add(new FieldBuilder(fieldName, ContainerType.Array, null, fieldType));
        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => Add(new FieldBuilder(fieldName, ContainerType.Map, keyType, valueType));

        private FieldBuilder Add(FieldBuilder field)
        {
            if (Fields.Any(f => f.Name == field.Name))
                throw new Exceptions.ArgumentException("The schema already has a field of this name.", "fieldName");
            Fields.Add(field);
            return field;
        }

        public bool Ready() => !finished && Name != null;

        public Schema Finish()
        {
            if (Name == null) throw new Exceptions.InvalidOperationException("The schema has no name.");
            if (finished) throw new Exceptions.InvalidOperationException("The schema has already been finished.");
            finished = true;
            var schema = new Schema(this);
            Schema.Register(schema);
            return schema;
        }
    }

    public class FieldBuilder
    {
        internal FieldBuilder(string name, ContainerType container, Type keyType, Type valueType)
        {
            Name = name; Container = container; KeyType = keyType; ValueType = valueType;
        }

        internal string Name { get; }
        internal ContainerType Container { get; }
        internal Type KeyType { get; }
        internal Type ValueType { get; }
        internal string Documentation { get; private set; }

        public FieldBuilder SetDocumentation(string documentation) { Documentation = documentation; return this; }
    }

    public class Field
    {
        internal Field(Schema schema, FieldBuilder builder)
        {
            Schema = schema;
            FieldName = builder.Name;
            ContainerType = builder.Container;
            KeyType = builder.KeyType;
            ValueType = builder.ValueType;
            Documentation = builder.Documentation;
        }

        public Schema Schema { get; }
        public string FieldName { get; }
        public ContainerType ContainerType { get; }
        public Type KeyType { get; }
        public Type ValueType { get; }
        public string Documentation { get; }

        /// <summary>The C# type that Entity.Get and Entity.Set take for this field.</summary>
        internal Type AccessType =>
            ContainerType == ContainerType.Array ? typeof(IList<>).MakeGenericType(ValueType)
            : ContainerType == ContainerType.Map ? typeof(IDictionary<,>).MakeGenericType(KeyType, ValueType)
            : ValueType;

        internal object DefaultValue()
        {
            if (ContainerType == ContainerType.Array) return Activator.CreateInstance(typeof(List<>).MakeGenericType(ValueType));
            if (ContainerType == ContainerType.Map) return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(KeyType, ValueType));
            if (ValueType == typeof(string)) return string.Empty;
            if (ValueType == typeof(ElementId)) return ElementId.InvalidElementId;
            if (ValueType == typeof(XYZ)) return XYZ.Zero;
            if (ValueType == typeof(UV)) return UV.Zero;
            if (ValueType == typeof(Guid)) return Guid.Empty;
            return ValueType.IsValueType ? Activator.CreateInstance(ValueType) : null;
        }
    }

    public class Entity
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>An invalid entity: what an element without data of a schema gives.</summary>
        public Entity() { }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new Exceptions.ArgumentNullException("schema");
        }

        public Entity(Guid schemaGuid) : this(Schema.Lookup(schemaGuid) ?? throw new Exceptions.ArgumentException("No schema has this GUID.", "schemaGuid")) { }

        public Entity(Entity other)
        {
            Schema = other.Schema;
            foreach (var pair in other.values) values[pair.Key] = Copy(pair.Value);
        }

        public Schema Schema { get; }
        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;
        public bool IsValid() => Schema != null;

        private Field FieldOf(string fieldName)
        {
            if (!IsValid()) throw new Exceptions.InvalidOperationException("The entity is not valid.");
            return Schema.GetField(fieldName) ?? throw new Exceptions.ArgumentException("The schema has no field '" + fieldName + "'.", "fieldName");
        }

        private void CheckField(Field field, Type requested)
        {
            if (!IsValid()) throw new Exceptions.InvalidOperationException("The entity is not valid.");
            if (field == null || field.Schema != Schema) throw new Exceptions.ArgumentException("The field does not belong to the entity's schema.", "field");
            if (requested != field.AccessType && !(field.AccessType.IsAssignableFrom(requested)))
                throw new Exceptions.ArgumentException("The type " + requested.Name + " does not match the field's type " + field.AccessType.Name + ".", "field");
        }

        /// <summary>
        /// The schema's read access level is not checked in this stub. Revit throws when the
        /// calling add-in may not read data of a schema that restricts reading to its vendor or
        /// application.
        /// </summary>
        public T Get<T>(Field field)
        {
            CheckField(field, typeof(T));
            return values.TryGetValue(field.FieldName, out object v) ? (T)Copy(v) : (T)field.DefaultValue();
        }

        public T Get<T>(string fieldName) => Get<T>(FieldOf(fieldName));
        /// <summary>
        /// The unit argument is ignored in this stub, so the stored value comes back as it is.
        /// Revit converts the value from its internal units to the given display unit.
        /// </summary>
        public T Get<T>(Field field, DisplayUnitType unit) => Get<T>(field);
        /// <summary>
        /// The unit argument is ignored here, as in the field overload above. Revit converts to the
        /// given unit.
        /// </summary>
        public T Get<T>(string fieldName, DisplayUnitType unit) => Get<T>(FieldOf(fieldName));

        /// <summary>
        /// The schema's write access level is not checked in this stub. Revit throws when the
        /// calling add-in may not write data of a schema that restricts writing to its vendor or
        /// application.
        /// </summary>
        public void Set<T>(Field field, T value)
        {
            CheckField(field, typeof(T));
            if (value == null) throw new Exceptions.ArgumentNullException("value");
            values[field.FieldName] = Copy(value);
        }

        public void Set<T>(string fieldName, T value) => Set(FieldOf(fieldName), value);
        /// <summary>
        /// The unit argument is ignored here, so the value is stored as given. Revit converts it
        /// from the given display unit to internal units before storing.
        /// </summary>
        public void Set<T>(Field field, T value, DisplayUnitType unit) => Set(field, value);
        /// <summary>
        /// The unit argument is ignored here, as in the field overload above.
        /// </summary>
        public void Set<T>(string fieldName, T value, DisplayUnitType unit) => Set(FieldOf(fieldName), value);

        public void Clear(Field field) => values.Remove(field.FieldName);
        public void Clear(string fieldName) => values.Remove(fieldName);

        /// <summary>Containers are copied, so that the entity holds its own values.</summary>
        private static object Copy(object value)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                return Activator.CreateInstance(t, value);
            if (value is System.Collections.IList list && !(value is Array))
            {
                Type item = t.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)).GetGenericArguments()[0];
                return Activator.CreateInstance(typeof(List<>).MakeGenericType(item), value);
            }
            if (value is Array array)
            {
                Type item = t.GetElementType();
                return Activator.CreateInstance(typeof(List<>).MakeGenericType(item), array);
            }
            if (value is System.Collections.IDictionary && t.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
            {
                Type[] args = t.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)).GetGenericArguments();
                return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(args), value);
            }
            return value;
        }
    }
}
