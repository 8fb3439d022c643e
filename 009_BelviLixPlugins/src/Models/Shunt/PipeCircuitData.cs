/*
 * Base data for a pipe circuit: flow, supply and return temperatures and internal pressure drop
 * come from XML. Density and heat capacity are set in code and not serialized.
 * CalculatePowerRequirement must run after those two are set, because PowerRequirement only
 * changes there and uses 0 for any value not yet set.
 */
using System.Xml.Serialization;

namespace BelviLix.Plugins.Models.Shunt
{
    public class PipeCircuitData
    {
        [XmlIgnore]
        private double powerRequirement;

        [XmlIgnore]
        private double transferMediaDensity;

        [XmlIgnore]
        private double transferMediaHeatCapacity;

        [XmlIgnore]
        public int SystemID { get; set; }

        [XmlElement("flow_ls")]
        public double Flow_ls { get; set; }

        [XmlElement("temp_sup_c")]
        public double TempSupply { get; set; }

        [XmlElement("temp_ret_c")]
        public double TempReturn { get; set; }

        [XmlElement("dp_internal_pa")]
        public double InternalPressureDrop_pa { get; set; }

        [XmlIgnore]
        public double PowerRequirement 
        { 
            get 
            { 
                return this.powerRequirement; 
            }
            // The private setter means the value only changes through CalculatePowerRequirement.
            private set 
            { 
                this.powerRequirement = value; 
            } 
        }

        [XmlIgnore]
        public double TransferMediaDensity_kgm3 
        { 
            get 
            { 
                return this.transferMediaDensity; 
            }
            set 
            { 
                this.transferMediaDensity = value; 
            } 
        }

        [XmlIgnore]
        public double TransferMediaHeatCapacity_kjkkg 
        { 
            get 
            { 
                return this.transferMediaHeatCapacity; 
            }
            set 
            { 
                this.transferMediaHeatCapacity = value; 
            } 
        }

        /// <summary>
        /// Absolute temperature difference, so supply 70 and return 40 give 30, and swapping them
        /// gives 30 as well.
        /// </summary>
        public double deltaT()
        {
            double diff = this.TempSupply - this.TempReturn;
            if (diff < 0) diff *= -1;
            return diff;
        }

        public void CalculatePowerRequirement()
        {
            // Flow × heat capacity × density × ΔT. With the units in the property names the result
            // is in watts. For example, 0.5 l/s × 4.18 kJ/kgK × 1000 kg/m3 × 20 K gives 41800 W.
            PowerRequirement = this.Flow_ls * this.TransferMediaHeatCapacity_kjkkg * this.TransferMediaDensity_kgm3 * this.deltaT();
        }
    }
}
