// Stand-in for the host's Revit API (not the host's code): schemas and entities in the XML form
// of a saved document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    internal static class StorageXml
    {
        private static readonly Type[] valueTypes =
            { typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(float), typeof(double), typeof(string), typeof(Guid), typeof(ElementId), typeof(XYZ), typeof(UV), typeof(Entity) };

        private static Type TypeOf(string name) => name == null ? null : valueTypes.First(t => t.Name == name);

        internal static XElement SaveSchema(Schema s) =>
            new XElement("Schema", new XAttribute("guid", s.GUID), new XAttribute("name", s.SchemaName), new XAttribute("vendor", s.VendorId ?? string.Empty),
                new XAttribute("doc", s.Documentation ?? string.Empty), new XAttribute("read", s.ReadAccessLevel), new XAttribute("write", s.WriteAccessLevel),
                s.ListFields().Select(f => new XElement("Field", new XAttribute("name", f.FieldName), new XAttribute("container", f.ContainerType),
                    new XAttribute("value", f.ValueType.Name), f.KeyType == null ? null : new XAttribute("key", f.KeyType.Name), new XAttribute("doc", f.Documentation ?? string.Empty))));

        /// <summary>Registers the saved schema unless one of its GUID is known already.</summary>
        internal static void LoadSchema(XElement x)
        {
            var guid = Guid.Parse((string)x.Attribute("guid"));
            if (Schema.Lookup(guid) != null) return;
            var b = new SchemaBuilder(guid);
            b.SetSchemaName((string)x.Attribute("name"));
            b.SetVendorId((string)x.Attribute("vendor"));
            b.SetDocumentation((string)x.Attribute("doc"));
            b.SetReadAccessLevel((AccessLevel)Enum.Parse(typeof(AccessLevel), (string)x.Attribute("read")));
            b.SetWriteAccessLevel((AccessLevel)Enum.Parse(typeof(AccessLevel), (string)x.Attribute("write")));
            foreach (XElement f in x.Elements("Field"))
            {
                var container = (ContainerType)Enum.Parse(typeof(ContainerType), (string)f.Attribute("container"));
                Type value = TypeOf((string)f.Attribute("value"));
                FieldBuilder fb = container == ContainerType.Map ? b.AddMapField((string)f.Attribute("name"), TypeOf((string)f.Attribute("key")), value)
                    : container == ContainerType.Array ? b.AddArrayField((string)f.Attribute("name"), value) : b.AddSimpleField((string)f.Attribute("name"), value);
                fb.SetDocumentation((string)f.Attribute("doc"));
            }
            b.Finish();
        }

        internal static XElement SaveEntity(Entity e)
        {
            var x = new XElement("Entity", new XAttribute("schema", e.SchemaGUID));
            foreach (var kv in e.values)
            {
                Field f = e.Schema.GetField(kv.Key);
                var fx = new XElement("F", new XAttribute("name", kv.Key));
                if (f.ContainerType == ContainerType.Simple) fx.Add(Value(kv.Value));
                else if (f.ContainerType == ContainerType.Array) foreach (object item in (IEnumerable)kv.Value) fx.Add(new XElement("Item", Value(item)));
                else foreach (DictionaryEntry pair in (IDictionary)kv.Value) fx.Add(new XElement("Pair", new XElement("K", Value(pair.Key)), new XElement("V", Value(pair.Value))));
                x.Add(fx);
            }
            return x;
        }

        internal static Entity LoadEntity(XElement x)
        {
            Schema schema = Schema.Lookup(Guid.Parse((string)x.Attribute("schema"))) ?? throw new FormatException("An entity names an unknown schema.");
            var e = new Entity(schema);
            foreach (XElement fx in x.Elements("F"))
            {
                Field f = schema.GetField((string)fx.Attribute("name"));
                if (f == null) continue;
                if (f.ContainerType == ContainerType.Simple) e.values[f.FieldName] = Value(fx, f.ValueType);
                else if (f.ContainerType == ContainerType.Array)
                {
                    var list = (IList)f.DefaultValue();
                    foreach (XElement item in fx.Elements("Item")) list.Add(Value(item, f.ValueType));
                    e.values[f.FieldName] = list;
                }
                else
                {
                    var map = (IDictionary)f.DefaultValue();
                    foreach (XElement pair in fx.Elements("Pair")) map[Value(pair.Element("K"), f.KeyType)] = Value(pair.Element("V"), f.ValueType);
                    e.values[f.FieldName] = map;
                }
            }
            return e;
        }

        private static object Value(object v)
        {
            switch (v)
            {
                case Entity en: return SaveEntity(en);
                case XYZ p: return Xml.P(p);
                case UV uv: return Xml.D(uv.U) + " " + Xml.D(uv.V);
                case ElementId id: return Xml.Id(id);
                case double d: return Xml.D(d);
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                default: return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }

        private static object Value(XElement x, Type t)
        {
            string s = x.Value;
            if (t == typeof(Entity)) return LoadEntity(x.Element("Entity"));
            if (t == typeof(XYZ)) return Xml.P(s);
            if (t == typeof(UV)) { string[] f = s.Split(' '); return new UV(Xml.D(f[0]), Xml.D(f[1])); }
            if (t == typeof(ElementId)) return Xml.Id(s);
            if (t == typeof(Guid)) return Guid.Parse(s);
            if (t == typeof(string)) return s;
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
    }
}
