/*
 * Holds a binary model as Base64 text for XML, with nNodes derived as the byte count divided by
 * the fixed 28-byte node size.
 */
namespace BelviLix.Plugins.Models.AHU
{
    using System.Xml.Serialization;

    public class GmModel
    {
        private const int GmNodeSize = 28;

        public GmModel() { }

        public GmModel(byte[] content)
        {
            this.SetGmModel(content);
        }

        [XmlText]
        public string Model { get; set; }

        [XmlAttribute("nNodes")]
        public int nNodes { get; set; }

        public void SetGmModel(byte[] content)
        {
            string base64Content = System.Convert.ToBase64String(content);
            this.Model = base64Content;
            // Integer division drops a trailing partial node: 60 bytes give 60 / 28 = 2.
            this.nNodes = content.Length / GmNodeSize;
        }

        public void SetGmModel(string content)
        {
            byte[] byteContent = System.Convert.FromBase64String(content);
            this.Model = content;
            this.nNodes = byteContent.Length / GmNodeSize;
        }
    }
}
