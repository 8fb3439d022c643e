/*
 * Record of one air system with its type, ID, air flow in l/s and pressure drop in Pa.
 * AirSide.AddSystem fills it and files it by type.
 */
using MagiDefines;

namespace BelviLix.Plugins.Models
{
    public class SystemData
    {
        public EWA_SystemType SystemType { get; set; }

        public double AirFlow_ls { get; set; }

        public double PressureDrop_pa { get; set; }

        public SystemData()
        {
        }

        public string SystemID { get; set; }
    }
}
