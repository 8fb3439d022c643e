/*
 * Control valve that adds a position and a pressure drop to the inherited KV, stored as the pos
 * and dp_pa elements.
 */
using System;
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class ControlValve : Valve
    {
        [XmlElement("pos")]
        public Int16 Position { get; set; }

        [XmlElement("dp_pa")]
        public double PressureDrop_pa { get; set; }
    }
}
