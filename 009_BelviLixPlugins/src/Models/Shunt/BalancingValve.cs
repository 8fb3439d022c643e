/*
 * Derives a KV range from the inherited KV: the maximum is KV and the minimum is 95 percent of it,
 * so KV 4.0 gives 4.0 and 3.8. The setters discard values, and neither property is serialized.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class BalancingValve : Valve
    {
        [XmlIgnore]
        public double KVMax { get { return 1.00 * KV; } set { } }

        [XmlIgnore]
        public double KVMin { get { return 0.95 * KV; } set { } }
    }
}
