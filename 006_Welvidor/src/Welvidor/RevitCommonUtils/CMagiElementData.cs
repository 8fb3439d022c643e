/*
 * Stores a fixed set of product fields on a Revit element through Extensible Storage, on top of
 * the CExtStorage base. fieldName turns each ElementDataField into a schema field name. That same
 * name is used when the schema is built and on every read or write, so the two always agree. The
 * schema lives in one static field shared by all instances and is created lazily on first access.
 * Each accessor calls loadElementData before it touches m_entity. When isEmpty is true, reads
 * return empty values and the setters that check it do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Identifies one stored field. fieldName maps each of these seven values to its schema name
    /// and throws ArgumentException for any other value.
    /// </summary>
    public enum ElementDataField
    {
        MagiAdditionalSymbolId = 1,
        MagiFlags = 2,
        MagiProductFamilyId = 3,
        MagiQpd = 4,
        Magi2DSymbolFile = 5,
        MagiSymbolId = 6,
        MagiXML = 7
    }

    public class CMagiElementData : CExtStorage
    {
        /// <summary>
        /// Shared by every instance, so the lookup or build in createSchema runs only while this is
        /// still null.
        /// </summary>
        private static Schema sm_schema = null;

        public CMagiElementData(Autodesk.Revit.DB.Element elem) : base(elem)
        {
        }

        /// <summary>
        /// Fills the shared schema on first read. After createSchema returns, the field is
        /// non-null, because that method throws rather than leave it empty.
        /// </summary>
        public override Schema schema {
            get {
                if (sm_schema == null) {
                    createSchema();
                }
                return sm_schema;
            }
            set {
                sm_schema = value;
            }
        }

        /// <summary>
        /// Reads the qpd byte-array field and wraps it in a CQbDataConverter, whose ToString
        /// renders the bytes as hex.
        /// </summary>
        public CQbDataConverter qbData {
            get {
                CQbDataConverter qpdData = null;
                IList<byte> qpdBytes = null;

                loadElementData();
                qpdBytes = m_entity.ApiEntity.Get< IList<byte> >(fieldName(ElementDataField.MagiQpd));
                qpdData = new CQbDataConverter(qpdBytes);

                return qpdData;
            }
        }

        /// <summary>
        /// Returns any field as text. Flags is read as an int and printed in decimal, qpd is
        /// rendered as uppercase hex of its bytes (bytes 0x0A, 0xFF give "0AFF"), and every other
        /// field is read as its stored string. Empty storage gives an empty string for every field.
        /// </summary>
        public string valueStr( ElementDataField field)
        {
            CQbDataConverter qbd = null;

            loadElementData();
            if (isEmpty) {
                return string.Empty;
            }
            else if(field == ElementDataField.MagiFlags) {
                return m_entity.ApiEntity.Get< int >( fieldName(field)).ToString();
            } else if (field == ElementDataField.MagiQpd) {
                qbd = qbData;
                return qbd != null ? qbd.ToString() : string.Empty;
            }
            else {
                return m_entity.ApiEntity.Get< string >(fieldName(field));
            }
        }

        /// <summary>
        /// Only flags has an int form, and any other field throws ArgumentException. The one
        /// exception is empty storage, which returns 0 before the field is checked.
        /// </summary>
        public int valueInt (ElementDataField field)
        {
            loadElementData();
            if (isEmpty) {
                return 0;
            }
            else {
                return field == ElementDataField.MagiFlags ? m_entity.ApiEntity.Get<int>(fieldName(field)) : throw new ArgumentException("Field doesn't supported int return type.", "field");
            }
        }

        /// <summary>
        /// Flags is stored as an int. Any other field receives the decimal text of val through the
        /// string overload. For qpd, a value of 12 therefore becomes the text "12", which is then
        /// decoded as hex into the single byte 0x12.
        /// </summary>
        public void setValue(ElementDataField field, int val) {
            loadElementData();
            if (isEmpty) {
                return;
            }
            if (field == ElementDataField.MagiFlags) {
                m_entity.SetFieldValue<int>(fieldName(field), val);
            }
            else {
                setValue( field, val.ToString() );
            }
        }

        /// <summary>
        /// Converts the text to the field's stored type. Qpd is decoded from hex, and an odd number
        /// of digits throws ArgumentException. Flags goes through int.Parse, so non-numeric text
        /// throws FormatException. Other fields are stored exactly as given.
        /// </summary>
        public void setValue(ElementDataField field, string val) {
            CQbDataConverter qbdData = null;

            loadElementData();
            if (isEmpty) {
                return;
            }

            if (field == ElementDataField.MagiQpd) {
                qbdData = new CQbDataConverter(val);
                m_entity.SetFieldValue<IList<byte>>(fieldName(field), qbdData.bytes);
            }
            else if (field == ElementDataField.MagiFlags) {
                int iFlags = int.Parse(val);
                m_entity.SetFieldValue<int>(fieldName(field), iFlags );
            }
            else {
                m_entity.SetFieldValue<string>(fieldName(field), val );
            }
        }
        /// <summary>
        /// Writes the converter's bytes straight into the qpd field, without a round trip through
        /// hex text.
        /// </summary>
        public void setQbData( CQbDataConverter qbd)
        {
            loadElementData();
            m_entity.SetFieldValue( fieldName( ElementDataField.MagiQpd), qbd.bytes);
        }

        /// <summary>
        /// Any exception from Finish is caught and replaced by a single InvalidOperationException.
        /// Qpd is the only array field (of bytes), flags is the only int field, and every other
        /// field is a string.
        /// </summary>
        protected override void createSchema()
        {
            FieldBuilder fb = null;
            SchemaBuilder sb = null;
            Guid schemaGuid;
            string sSchemaName = null;
            string sVendorId = null;
            string sDocumentation = null;

            if (sm_schema == null) {
                // Check if the schema has already been defined using a GUID 
                // (this will return null if it hasn't been previously defined.)
                schemaGuid = new Guid("4D6A1378-F081-4F5B-83AF-EF9D49BE0001");
                sm_schema = Schema.Lookup(schemaGuid);

                // Check if the saved schema still exists
                if (sm_schema == null) {
                    // Start a SchemaBuilder for the schema.
                    // This sets the Guid of the schema, which is required and 
                    // identifies the schema within Revit 
                    sb = new SchemaBuilder(schemaGuid);

                    // Set the schema name for free form access.
                    sSchemaName = "BelviLix_ProductData";
                    sVendorId = "MAGI";
                    sDocumentation = "Schema for BelviLix product data";

                    // Set other values of the schema.  The schema name is required
                    // and must be unique
                    sb.SetSchemaName(sSchemaName);
                    sb.SetVendorId(sVendorId);
                    sb.SetReadAccessLevel(AccessLevel.Public);
                    sb.SetWriteAccessLevel(AccessLevel.Public);
                    sb.SetDocumentation(sDocumentation);

                    // Create simple fields
                    fb = sb.AddSimpleField(fieldName(ElementDataField.MagiAdditionalSymbolId), typeof(string));
                    fb.SetDocumentation("Reference to air flow symbol etc.");

                    fb = sb.AddSimpleField(fieldName(ElementDataField.MagiFlags), typeof(int));
                    fb.SetDocumentation("Flags for different purposes in BelviLix");

                    fb = sb.AddSimpleField(fieldName(ElementDataField.MagiProductFamilyId), typeof(string));
                    fb.SetDocumentation("Product family ID");

                    // QPD is binary array data:
                    fb = sb.AddArrayField(fieldName(ElementDataField.MagiQpd), typeof(byte));
                    fb.SetDocumentation("Qpd data");

                    fb = sb.AddSimpleField(fieldName( ElementDataField.Magi2DSymbolFile), typeof(string));
                    fb.SetDocumentation("2D symbol file reference");

                    fb = sb.AddSimpleField(fieldName(ElementDataField.MagiSymbolId), typeof(string));
                    fb.SetDocumentation("2d Symbol ID");

                    fb = sb.AddSimpleField(fieldName(ElementDataField.MagiXML), typeof(string));
                    fb.SetDocumentation("XML data for AHUs");

                    try {
                        // Register the schema with Revit
                        sm_schema = sb.Finish();
                    } catch (Exception)
                    {
                        sm_schema = null;
                    }

                    if (sm_schema == null) {
                        throw new InvalidOperationException("Schema could not be created.");
                    }
                }
            }
        }

        /// <summary>
        /// These names are the keys in the schema and in every Get and SetFieldValue call. Renaming
        /// one makes the accessors ask for a field that a schema already found by Schema.Lookup may
        /// not contain.
        /// </summary>
        static private string fieldName( ElementDataField field)
        {
            switch (field) {
                case ElementDataField.MagiAdditionalSymbolId:
                    return "additionalSymbolId";
                case ElementDataField.MagiFlags:
                    return "flags";
                case ElementDataField.MagiProductFamilyId:
                    return "ProductFamilyId";
                case ElementDataField.MagiQpd:
                    return "qpd";
                case ElementDataField.Magi2DSymbolFile:
                    return "symbolFileName";
                case ElementDataField.MagiSymbolId:
                    return "symbolId";
                case ElementDataField.MagiXML:
                    return "XML";
                default:
                    throw new ArgumentException("Unknown field identifier");
            }
        }
    }
}
