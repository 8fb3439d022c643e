/*
 * Divides systems between a supply side and an extract side, and each side then splits its systems
 * again into in and out. Supply and outdoor systems go to SupplyAirSide, where supply counts as in
 * and outdoor as out. Extract and exhaust systems go to ExtractAirSide, where extract is in and
 * exhaust is out.
 */
using MagiDefines;

namespace BelviLix.Plugins.Models
{
    public class AirSides
    {
        public AirSides()
        {
            this.SupplyAirSide = new AirSide();
            this.ExtractAirSide = new AirSide();
        }

        public AirSide SupplyAirSide { get; set; }

        public AirSide ExtractAirSide { get; set; }

        public void AddSystem(string systemID, EWA_SystemType systemTypeID, double airFlow_ls, double pressureDrop_Pa)
        {
            // Any other system type is stored on neither side.
            switch (systemTypeID)
            {
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_SUPPLY:
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_OUTDOOR:
                    this.SupplyAirSide.AddSystem(systemID, systemTypeID, airFlow_ls, pressureDrop_Pa);
                    break;
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_EXTRACT:
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_EXHAUST:
                    this.ExtractAirSide.AddSystem(systemID, systemTypeID, airFlow_ls, pressureDrop_Pa);
                    break;
                default:
                    break;
            }
        }

        public bool ContainsSystem(string systemID)
        {
            // Looks the ID up on both sides, with the supply side checked first.
            bool found = (SupplyAirSide.ContainsSystem(systemID) || ExtractAirSide.ContainsSystem(systemID));
            return found;
        }
    }
}
