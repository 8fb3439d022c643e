namespace BelviLix.Plugins.Models.AHU
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Generic Model: DocumentProperty is a ModelProperty holding a document. It contains description, type and content
    /// </summary>
    [DataContract]
    public class DocumentProperty : ModelProperty
    {
        /// <summary>
        /// Type defaults to PDF for new and deserialized documents.
        /// </summary>
        public const string PDF = "pdf";
        public const string URL = "url";

        public DocumentProperty()
        {
            this.InitializeProperties();
        }

        public DocumentProperty(string description, string documenttype, string content)
            : base(string.Empty, description, string.Empty, string.Empty, "true")
        {
            this.Type = documenttype;
            this.Content = content;
        }

        /// <summary>
        /// Binary content is stored as Base64 so it can be written as XML text.
        /// </summary>
        public DocumentProperty(string description, string documenttype, byte[] content)
            : base(string.Empty, description, string.Empty, string.Empty, "true")
        {
            this.Type = documenttype;
            this.Content = Convert.ToBase64String(content);
        }

        /// <summary>
        /// Gets or sets Type of the document: for example pdf or url
        /// </summary>
        [DataMember(Name = "documenttype", IsRequired = false)]
        [XmlAttribute("documenttype")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets Content of the document: for example url adress or byte array
        /// </summary>
        [DataMember]
        [XmlText]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets FileName of document
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            this.InitializeProperties();
        }

        private void InitializeProperties()
        {
            // Runs alongside the base class hook, which has already reset the other fields.
            this.Type = PDF;
        }
    }
}
