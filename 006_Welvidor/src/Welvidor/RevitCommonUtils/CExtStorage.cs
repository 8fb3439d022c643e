using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.ExtStorage;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Extensible storage of one element under a schema that the subclass defines. The stored
    /// entity is read on demand; a blank one is made with initBlank; save writes it back when a
    /// value changed.
    /// </summary>
    public abstract class CExtStorage
    {
        protected Element m_element;

        protected StorageEntity m_entity;

        protected CExtStorage(Element elem)
        {
            m_element = elem;
            m_entity = null;
        }

        /// <summary>The schema of the stored data.</summary>
        public abstract Schema schema { get; set; }

        /// <summary>Builds or looks up the schema.</summary>
        protected abstract void createSchema();

        /// <summary>True while the element holds no data of the schema and none was started.</summary>
        public bool isEmpty
        {
            get { return m_entity == null || !m_entity.ApiEntity.IsValid(); }
        }

        /// <summary>Reads the element's entity, once.</summary>
        public void loadElementData()
        {
            if (m_entity == null)
            {
                Entity entity = m_element.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    m_entity = StorageEntity.FromEntity(entity);
                }
            }
        }

        /// <summary>Starts an empty entity of the schema in memory.</summary>
        public void initBlank()
        {
            m_entity = StorageEntity.FromEntity(new Entity(schema));
        }

        /// <summary>Writes changed values to the element; needs an open transaction.</summary>
        public void save()
        {
            if (m_entity != null)
            {
                m_element.SetEntity(m_entity);
            }
        }

        /// <summary>Writes changed values to the element in a transaction of its own.</summary>
        public void saveAndCommit()
        {
            using (Transaction transaction = new Transaction(m_element.Document, "Save element data"))
            {
                transaction.Start();
                save();
                transaction.Commit();
            }
        }

        /// <summary>Forgets the values and removes the stored data from the element.</summary>
        public void reset()
        {
            m_entity = null;
            m_element.DeleteEntity(schema);
        }

        /// <summary>A value of a string map field, or null.</summary>
        public string getMapValue(string fieldName, string key)
        {
            IDictionary<string, string> map = getMap(fieldName);
            string value;
            return map != null && map.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Sets (or, with null, removes) a value of a string map field, in memory; save writes it.</summary>
        public void setMapValue(string fieldName, string key, string value)
        {
            Dictionary<string, string> map = new Dictionary<string, string>(getMap(fieldName) ?? new Dictionary<string, string>());
            if (value == null)
                map.Remove(key);
            else
                map[key] = value;
            setMap(fieldName, map);
        }

        /// <summary>Empties a string map field, in memory; save writes it.</summary>
        public void clearMap(string fieldName)
        {
            setMap(fieldName, new Dictionary<string, string>());
        }

        /// <summary>The string map stored in a map field, or null when there is none.</summary>
        protected IDictionary<string, string> getMap(string fieldName)
        {
            loadElementData();
            if (isEmpty)
                return null;
            return m_entity.ApiEntity.Get<IDictionary<string, string>>(fieldName);
        }

        /// <summary>Replaces the string map of a map field (starting the entity when needed).</summary>
        protected void setMap(string fieldName, IDictionary<string, string> map)
        {
            loadElementData();
            if (isEmpty)
                initBlank();
            m_entity.SetFieldValue<IDictionary<string, string>>(fieldName, new Dictionary<string, string>(map));
        }
    }

    /// <summary>
    /// Named string dictionaries stored on an element (e.g. "QmdPrimitiveData" on the forms and
    /// connectors of a product family); each dictionary is kept as one entry of a map field.
    /// </summary>
    public class CElementData : CExtStorage
    {
        private static Schema sm_schema = null;

        private const string DataField = "data";

        public CElementData(Element elem) : base(elem)
        {
        }

        public override Schema schema
        {
            get
            {
                if (sm_schema == null) createSchema();
                return sm_schema;
            }
            set { sm_schema = value; }
        }

        protected override void createSchema()
        {
            Guid schemaGuid = new Guid("1e0c3f53-5d0b-4a7e-9a57-8c2f6c0b4d11");
            sm_schema = Schema.Lookup(schemaGuid);
            if (sm_schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGuid);
                sb.SetSchemaName("Welvidor_ElementData");
                sb.SetVendorId("MAGI");
                sb.SetReadAccessLevel(AccessLevel.Public);
                sb.SetWriteAccessLevel(AccessLevel.Public);
                sb.SetDocumentation("Named data dictionaries of an element");
                sb.AddMapField(DataField, typeof(string), typeof(string));
                sm_schema = sb.Finish();
            }
        }

        /// <summary>The dictionary stored under the name; false (and null) when there is none.</summary>
        public bool tryGetDictionary(string name, ref Dictionary<string, string> dictionary)
        {
            dictionary = null;
            IDictionary<string, string> map = getMap(DataField);
            string text;
            if (map == null || !map.TryGetValue(name, out text))
                return false;
            dictionary = new Dictionary<string, string>();
            System.Xml.Linq.XElement root = System.Xml.Linq.XElement.Parse(text);
            foreach (System.Xml.Linq.XElement entry in root.Elements("entry"))
                dictionary[(string)entry.Attribute("key")] = entry.Value;
            return true;
        }

        /// <summary>Stores the dictionary under the name (in memory; save writes it to the element).</summary>
        public void setDictionary(string name, Dictionary<string, string> dictionary)
        {
            IDictionary<string, string> map = getMap(DataField) ?? new Dictionary<string, string>();
            map = new Dictionary<string, string>(map);
            map[name] = new System.Xml.Linq.XElement("dictionary",
                dictionary.Select(p => new System.Xml.Linq.XElement("entry", new System.Xml.Linq.XAttribute("key", p.Key), p.Value))).ToString();
            setMap(DataField, map);
        }
    }
}
