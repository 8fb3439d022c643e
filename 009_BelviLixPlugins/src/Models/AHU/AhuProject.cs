namespace BelviLix.Plugins.Models.AHU
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Main Model: AhuProject class
    /// </summary>
    [DataContract(Name = "Project")]
    [XmlType("Project")]
    public class AhuProject : BaseModel
    {
        public AhuProject()
            : base()
        {
            this.InitializeProperties();
        }

        public AhuProject(string id)
            : base(id)
        {
            this.InitializeProperties();
        }

        /// <summary>
        /// Gets or sets ID of the selected AHU in Belvilix
        /// </summary>
        [XmlIgnore]
        public string SelectedAhuID { get; set; }

        /// <summary>
        /// Ahu container. One Belvilix file (global variable). One project can contain many Ahu.
        /// </summary>
        [XmlElement("Ahu")]
        [DataMember(Name = "Ahus")]
        public List<PluginAhu> Ahus { get; set; }

        public static List<Type> GetKnownTypes()
        {
            List<Type> knownTypes = new List<Type>();
            knownTypes.AddRange(PluginAhu.GetKnownTypes());
            knownTypes.Add(typeof(AhuProject));

            return knownTypes;
        }

        /// <summary>
        /// Extract information from the AhuPlugin project instance and save it to string value
        /// </summary>
        /// <param name="output">Project parameters as string.</param>
        /// <param name="project">Project instance from which information is extracted.</param>
        /// <returns>Method has been successful (true) or failed (false)</returns>
        public static bool SerializeAhusAndComponents(ref string output, AhuProject project)
        {
            // A null output reference is rejected; the caller has to pass an initialised string
            // even though it is overwritten.
            if (output == null)
            {
                return false;
            }

            output = XmlSerializeUtils.SerializeObject(project, GetKnownTypes().ToArray());
            return true;
        }

        /// <summary>
        /// Create a new ahu plugin project from serialized string
        /// </summary>
        /// <param name="input">Serialized string from where project is created</param>
        /// <returns>AhuPlugin project</returns>
        public static AhuProject DeserializeAhusAndComponents(string input, List<Type> knownTypes)
        {
            if (input == null)
            {
                return null;
            }

            AhuProject instance = XmlSerializeUtils.DeserializeObject<AhuProject>(input, knownTypes.ToArray());
            return instance;
        }

        /// <summary>
        /// Convert an xml file to an AhuProject instance
        /// </summary>
        /// <param name="xmlFileName">xml file which will be converted to the AhuProject instance</param>
        /// <param name="projectIn">Original project instance</param>
        /// <param name="knownTypes">list of the type known to the Serializer</param>
        /// <returns>Converted AhuProject instance</returns>
        public static AhuProject ConvertXmlToProject(string xmlFileName, AhuProject projectIn, List<Type> knownTypes, CustomerData customerData)
        {
            AhuProject convertedProject = null;
            try
            {
                string xml = string.Empty;
                if (System.IO.File.Exists(xmlFileName))
                {
                    // Files are read as Windows-1252; a missing file leaves xml empty, which the
                    // deserialiser is expected to reject and the catch turns into null.
                    xml = System.IO.File.ReadAllText(xmlFileName, System.Text.Encoding.GetEncoding(1252));
                }

                convertedProject = DeserializeAhusAndComponents(xml, knownTypes);

                if (convertedProject != null)
                {
                    // Connection systems come from the first AHU of the original project only, and
                    // every AHU and child gets the same customer data.
                    foreach (PluginAhu ahu in convertedProject.Ahus)
                    {
                        if (projectIn != null && projectIn.Ahus != null && projectIn.Ahus.Count > 0)
                        {
                            ahu.CopyConnectionSystems(projectIn.Ahus[0]);
                        }

                        ahu.CustomerData = customerData;
                        ahu.Childs.ForEach(child => { child.CustomerData = customerData; });
                        // Throws if customerData is null; the catch then discards the whole
                        // project and returns null.
                        ahu.Vendor = ahu.CustomerData.Customer;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while reading, parsing or post-processing yields null instead of a
                // partial project.
                convertedProject = null;
            }

            return convertedProject;
        }

        /// <summary>
        /// Compare two projects to each other
        /// </summary>
        /// <param name="project">Project to compare</param>
        /// <returns>If projects are the same</returns>
        public bool Compare(AhuProject project)
        {
            if (this.ID != project.ID)
            {
                return false;
            }

            // Except uses the AHUs' default equality, so this rejects lists that differ as sets
            // before the item-by-item Compare.
            if ((this.Ahus.Except(project.Ahus)).Any() || (project.Ahus.Except(this.Ahus)).Any())
            {
                return false;
            }

            bool diso = true;
            foreach (var item in this.Ahus)
            {
                // Every AHU here must have some match in the other project; counts and duplicates
                // are not checked.
                if (project.Ahus.Find(item.Compare) == null)
                {
                    diso = false;
                    break;
                }
            }

            return diso;
        }

        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            this.InitializeProperties();
        }

        private void InitializeProperties()
        {
            // Runs again before DataContract deserialization so Ahus is never null, even when the
            // stream has no Ahus element.
            this.Properties = new ModelProperties();
            this.Ahus = new List<PluginAhu>();
        }
    }
}
