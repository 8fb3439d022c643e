/*
 * Base valve holding only its KV value, stored as kv. Subclasses add a position or a derived KV
 * range.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class Valve
    {
        [XmlElement("kv")]
        public double KV { get; set; }
    }
}
