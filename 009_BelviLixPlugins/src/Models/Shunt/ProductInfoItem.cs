/*
 * One row of product information, with Item and Value written as XML attributes rather than child
 * elements.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class ProductInfoItem
    {   
        [XmlAttribute("Item")]
        public string Item { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }
    }
}
