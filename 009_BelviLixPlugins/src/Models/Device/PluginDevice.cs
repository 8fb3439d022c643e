/*
 * Serializable description of one device: its system ID, database file, dimensions and family
 * data. The dictionary file name is derived from the database file's folder. The static
 * GetKnownTypes list feeds DeviceProject's known types. Install, GetPlatform and
 * GetPlatformVersion give fixed defaults that derived device types can override.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Models.Device
{
    [DataContract(Name = "Device")]
    [XmlType("Device")]
    [KnownType("GetKnownTypes")]
    public class PluginDevice : BaseModel
    {
        public PluginDevice()
            : base()
        {
            InitializeProperties();
        }

        public PluginDevice(String id)
            : base(id)
        {
            InitializeProperties();
        }

        [DataMember]
        public string SystemID { get; set; }

        public string FamilyKey { get; set; }
        public string UserCode { get; set; }
        public string ClassName{ get; set; }
        
        [XmlElement("QPD")]
        public string DatabaseFileName { get; set; }

        /// <summary>
        /// Always the database file's folder plus Magiqpd.ddq, so "C:\db\x.qpd" gives
        /// "C:\db\Magiqpd.ddq". A null database name or one without a folder gives just
        /// "Magiqpd.ddq". The empty setter gives serializers a writable property while ignoring any
        /// value read back.
        /// </summary>
        public string DictionaryFileName { get { return Path.Combine(Path.GetDirectoryName(DatabaseFileName) ?? string.Empty, "Magiqpd.ddq"); } set { } }

        /// <summary>
        /// Not written to XML, so DeviceProject.ConvertXmlToProject assigns it after loading.
        /// </summary>
        [XmlIgnore]
        public CustomerData CustomerData { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public double Diameter { get; set; }

        [XmlIgnore]
        public object ReplacableElement { get; set; }

        public static List<Type> GetKnownTypes()
        {
            List<Type> knownTypes = new List<Type>();
            knownTypes.Add(typeof(PluginDevice));
            knownTypes.Add(typeof(AhuConnection));
            knownTypes.Add(typeof(DocumentProperty));

            return knownTypes;
        }

        /// <summary>
        /// The base returns false and installs nothing, so derived devices must override it.
        /// </summary>
        public virtual bool Install() 
        {
            ApplicationException ex = new ApplicationException("Not implemented");
            return false;
        }

        public virtual string GetPlatform() 
        {
            return String.Empty;
        }

        public virtual string GetPlatformVersion()
        {
            return String.Empty;
        }

        /// <summary>
        /// Runs before DataContract deserialization because constructors are skipped. It gives the
        /// device fresh Properties, an empty CustomerData and an empty UserCode.
        /// </summary>
        [OnDeserializing]
        void OnDeserializingMethod(StreamingContext context)
        {
            this.InitializeProperties();
        }

        private void InitializeProperties()
        {
            Properties = new ModelProperties();
            this.CustomerData = new CustomerData();
            UserCode = string.Empty;
        }
    }
}
