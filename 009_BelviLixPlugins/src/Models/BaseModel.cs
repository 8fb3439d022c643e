using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.Models
{
    /// <summary>
    /// Common base of the project, unit, connection and device models: an identifier, a name, a
    /// product code and the property list.
    /// </summary>
    [DataContract]
    public class BaseModel
    {
        public BaseModel()
        {
            ID = string.Empty;
            Name = string.Empty;
            ProductCode = string.Empty;
        }

        public BaseModel(string id)
            : this()
        {
            ID = id;
        }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [XmlElement("Property")]
        [DataMember(Name = "Properties")]
        public ModelProperties Properties { get; set; }
    }
}
