namespace BelviLix.Plugins.Models.AHU
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Generic Model: ModelProperty is used for general purpose. It contains id, description, value and unit
    /// </summary>
    [DataContract]
    public class ModelProperty
    {
        public ModelProperty()
        {
            this.InitializeProperties();
        }

        /// <summary>
        /// This constructor skips InitializeProperties, so null arguments stay null.
        /// </summary>
        public ModelProperty(string id, string description, string value, string unit, string visibility)
        {
            this.ID = id;
            this.Description = description;
            this.Value = value;
            this.Unit = unit;
            this.Visibility = visibility;
        }

        /// <summary>
        /// Gets or sets ID identification of the model property
        /// </summary>
        [XmlAttribute("id")]
        [DataMember(Name = "id", IsRequired = false)]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets Description of the model
        /// </summary>
        [DataMember(Name = "d", IsRequired = false)]
        [XmlAttribute("d")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets Value of the model
        /// </summary>
        [DataMember(Name = "v", IsRequired = false)]
        [XmlAttribute("v")]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets Unit of the value
        /// </summary>
        [XmlAttribute("u")]
        [DataMember(Name = "u", IsRequired = false)]
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets Visibility of the model property. Should it be shown in AhuPlugin Panel or not. Default is false.
        /// </summary>
        [DataMember(Name = "visibility", IsRequired = false)]
        [XmlAttribute("visibility")]
        public string Visibility { get; set; }

        /// <summary>
        /// The invariant culture keeps stored values independent of the machine locale, for example
        /// 1.5 is always written "1.5".
        /// </summary>
        public void SetValue<T>(T val)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
            if (converter != null)
            {
                this.Value = converter.ConvertToInvariantString(val);
            }
        }

        public T GetValue<T>()
        {
            return this.GetValue(default(T));
        }

        /// <summary>
        /// The default is replaced by the converted value whenever a converter exists, so an empty
        /// or malformed Value throws rather than falling back.
        /// </summary>
        public T GetValue<T>(T default_value)
        {
            T retVal = default_value;
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
            if (converter != null)
            {
                retVal = (T)converter.ConvertFromInvariantString(this.Value);
            }

            return retVal;
        }

        /// <summary>
        /// DataContract deserialization does not call constructors, so attributes absent from the
        /// input keep these empty defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            this.InitializeProperties();
        }

        private void InitializeProperties()
        {
            this.ID = string.Empty;
            this.Description = string.Empty;
            this.Value = string.Empty;
            this.Unit = string.Empty;
            this.Visibility = "false";
        }
    }
}
