/*
 * Binds the CExtStorage base to one fixed extensible-storage schema for air handling unit data,
 * cached in a static field that every instance shares. Reading the schema property fills that
 * cache on demand through createSchema. createSchema reuses a schema already registered under the
 * same GUID, and otherwise builds one with two string-to-string map fields, one for properties and
 * one for documents. A failed build ends in an InvalidOperationException, never in a null schema.
 */
using System;
using System.Xml.XPath;

using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Encapsulates generic extensible storage into typed extensible storage (schema)
    /// Handles products that have plugin based UI
    /// </summary>
    class CAhuExtStorage : CExtStorage
    {
        //-------------------------------------------------------------
        #region Private Fields

        protected static Schema sm_schema = null;
        #endregion
        //-------------------------------------------------------------
        public CAhuExtStorage(Element elem) : base(elem)
        {
        }
        //-------------------------------------------------------------        
        #region Overrides

        public override Schema schema
        {
            get
            {
                // The first read from any instance fills the static cache, and later reads return
                // it without another lookup.
                if (sm_schema == null) createSchema();
                return sm_schema;
            }
            // Setting replaces the schema for every instance, and setting null makes the next read
            // run createSchema again.
            set { sm_schema = value; }
        }

        protected override void createSchema()
        {
            const String schemaName = "BelviLix_AhuData";
            SchemaBuilder schemaBuilder = null;
            // Stored entities are tied to this GUID, so data written under it is read back only
            // through a schema with the same GUID.
            Guid ahuSchemaGuid = new Guid("4878e97d-7bdb-4012-a366-73f7cb238807");

            // check if schema guid already exists in document
            if (sm_schema == null)
            {
                sm_schema = Schema.Lookup(ahuSchemaGuid);

                if (sm_schema == null)
                {
                    schemaBuilder = new SchemaBuilder(ahuSchemaGuid);

                    schemaBuilder.SetSchemaName(schemaName);
                    schemaBuilder.SetVendorId("MAGI");
                    schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetDocumentation("Schema for BelviLix Ahu data");
                    // add a map field to store properties
                    schemaBuilder.AddMapField("properties", typeof(string), typeof(string));
                    // These field names are the keys callers use to get or set the two
                    // string-to-string maps on an entity.
                    schemaBuilder.AddMapField("documents", typeof(string), typeof(string));

                    try
                    {
                        sm_schema = schemaBuilder.Finish();
                    }
                    catch (System.Exception)
                    {
                        // Any failure in Finish is turned into null, so the check below reports it
                        // as a single exception type.
                        sm_schema = null;
                    }

                    if (sm_schema == null)
                    {
                        throw new System.InvalidOperationException("Schema could not be created.");
                    }
                }
            }
        }

        #endregion
    }
}
