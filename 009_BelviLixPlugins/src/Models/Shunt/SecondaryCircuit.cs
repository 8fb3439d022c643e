/*
 * Secondary side of a shunt circuit, adding a pressure drop stored as dp_pa.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class SecondaryCircuit : PipeCircuitData
    {
        [XmlElement("dp_pa")]
        public double PressureDrop_pa { get; set; }
    }
}
