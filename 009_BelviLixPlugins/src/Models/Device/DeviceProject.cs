/*
 * Root of a device project file, mapped for both DataContract and XmlSerializer under the name
 * Project. ConvertXmlToProject is the load path: it reads the file as Windows-1252, deserializes
 * it with the known types, and gives every loaded device the supplied CustomerData. Any failure on
 * that path returns null. The known-type list is PluginDevice's list plus DeviceProject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Models.Device
{
    [DataContract(Name = "Project")]
    [XmlType("Project")]
    public class DeviceProject : BaseModel
    {
        public DeviceProject()
            : base()
        {
            InitializeProperties();
        }

        public DeviceProject(String id)
            : base(id)
        {
            InitializeProperties();
        }

        [DataMember(Name = "Devices")]
        [XmlElement("Devices")]
        public List<PluginDevice> Devices { get; set; }

        public static List<Type> GetKnownTypes()
        {
            List<Type> knownTypes = new List<Type>();

            knownTypes.AddRange(PluginDevice.GetKnownTypes());
            knownTypes.Add(typeof(DeviceProject));

            return knownTypes;
        }

        /// <summary>
        /// The output string must be non-null on entry, for example string.Empty, because its
        /// content is replaced. A null output returns false and nothing is serialized.
        /// </summary>
        public static bool SerializeDevices(ref String output, DeviceProject project)
        {
            if (output == null)
            {
                return false;
            }

            output = XmlSerializeUtils.SerializeObject(project, DeviceProject.GetKnownTypes().ToArray());

            return true;
        }

        /// <summary>
        /// A null input returns null. knownTypes must not be null because it is converted to an
        /// array.
        /// </summary>
        public static DeviceProject DeserializeDevices(string input, List<Type> knownTypes)
        {
            if (input == null)
            {
                return null;
            }

            // object <- deserialize xml
            DeviceProject project = XmlSerializeUtils.DeserializeObject<DeviceProject>(input, knownTypes.ToArray());

            return project;
        }

        public static DeviceProject ConvertXmlToProject(string xmlFileName, DeviceProject projectIn, List<Type> knownTypes, CustomerData customerData)
        {
            DeviceProject projectOut = null;
            try
            {
                string xml = string.Empty;
                // A missing file does not throw here and passes an empty string on. Exceptions
                // from reading or deserializing are caught below and give null.
                if (File.Exists(xmlFileName))
                {
                    xml = File.ReadAllText(xmlFileName, System.Text.Encoding.GetEncoding(1252));
                }

                projectOut = DeviceProject.DeserializeDevices(xml, knownTypes);
                if (projectOut != null)
                {
                    // CustomerData is not serialized on devices, so it has to be attached after
                    // every load.
                    foreach (PluginDevice device in projectOut.Devices)
                    {
                        device.CustomerData = customerData;
                    }
                }
            }
            catch (Exception)
            {
                projectOut = null;
            }

            return projectOut;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this sets up Properties and an
        /// empty Devices list before members are read.
        /// </summary>
        [OnDeserializing]
        void OnDeserializingMethod(StreamingContext context)
        {
            this.InitializeProperties();
        }

        private void InitializeProperties()
        {
            Properties = new ModelProperties();
            Devices = new List<PluginDevice>();
        }
    }
}
