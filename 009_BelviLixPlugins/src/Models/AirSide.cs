/*
 * Sorts air systems into an inbound list and an outbound list by type, then answers flow, pressure
 * and lookup queries over those lists. AddSystem puts supply and extract systems in SystemsIn and
 * exhaust and outdoor systems in SystemsOut. Air flow is summed over SystemsIn only. Every
 * pressure-drop query goes through GetMaxDP, which returns the largest absolute drop in a list.
 * GetSupplyPressureDrop and GetExtractPressureDrop both read SystemsIn, and the outdoor and
 * exhaust getters both read SystemsOut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MagiDefines;

namespace BelviLix.Plugins.Models
{
    public class AirSide
    {
        public AirSide()
        {
            this.SystemsIn = new List<SystemData>();
            this.SystemsOut = new List<SystemData>();
        }

        public List<SystemData> SystemsIn { get; set; }

        public List<SystemData> SystemsOut { get; set; }

        public void AddSystem(string systemID, EWA_SystemType systemTypeID, double airFlow_ls, double pressureDrop_Pa)
        {
            SystemData tmp = new SystemData();
            tmp.AirFlow_ls = airFlow_ls;
            tmp.PressureDrop_pa = pressureDrop_Pa;
            tmp.SystemType = systemTypeID;
            tmp.SystemID = systemID;
            // Any type other than these four falls to default, so the record is built but not
            // stored and later queries never see it.
            switch (systemTypeID)
            {
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_SUPPLY:
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_EXTRACT:
                    SystemsIn.Add(tmp);
                    break;
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_EXHAUST:
                case EWA_SystemType.EWA_SUBSYSTEMTYPE_OUTDOOR:
                    SystemsOut.Add(tmp);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only SystemsIn is summed and SystemsOut is ignored, so an AirSide with nothing inbound
        /// returns 0.
        /// </summary>
        public double SumAirFlowValues()
        {
            double v = 0;

            foreach (SystemData item in this.SystemsIn)
            {
                v += item.AirFlow_ls;
            }

            return v;
        }

        public double SumPressureDropValues()
        {
            // Adds the worst inbound drop to the worst outbound drop. For example, inbound drops
            // of -120 and 80 give 120, an outbound drop of 50 gives 50, and the result is 170.
            double inValue = this.GetMaxDP(SystemsIn);
            double outValue = this.GetMaxDP(SystemsOut);
            return inValue + outValue;
        }

        public bool SystemFound(EWA_SystemType systemTypeID)
        {
            bool found = (SystemsIn.Find((sys) => sys.SystemType == systemTypeID) != null)
                || (SystemsOut.Find((sys) => sys.SystemType == systemTypeID) != null);

            return found;
        }

        /// <summary>
        /// A match in SystemsIn wins over one in SystemsOut, and within a list the first added
        /// wins. The method returns an empty string when no system of that type exists.
        /// </summary>
        public String GetFirstSystemID(EWA_SystemType systemTypeID)
        {
            SystemData system = this.SystemsIn.Find((sys) => sys.SystemType == systemTypeID);
            if (system != null)
            {
                return system.SystemID;
            }

            system = this.SystemsOut.Find((sys) => sys.SystemType == systemTypeID);
            if (system != null)
            {
                return system.SystemID;
            }

            return String.Empty;
        }

        public bool ContainsSystem(String systemID)
        {
            // IDs are compared with ordinal string equality, so matching is case sensitive.
            bool found = (this.SystemsIn.Find((sys) => sys.SystemID == systemID) != null)
                || (this.SystemsOut.Find((sys) => sys.SystemID == systemID) != null);

            return found;
        }

        public double GetSupplyPressureDrop()
        {
            return GetMaxDP(this.SystemsIn);
        }

        public double GetOutDoorPressureDrop()
        {
            return GetMaxDP(this.SystemsOut);
        }

        public double GetExtractPressureDrop()
        {
            return GetMaxDP(this.SystemsIn);
        }
        public double GetExhaustPressureDrop()
        {
            return GetMaxDP(this.SystemsOut);
        }

        public void ClearSystems()
        {
            this.SystemsIn.Clear();
            this.SystemsOut.Clear();
        }

        /// <summary>
        /// Returns the largest absolute pressure drop, ignoring the sign. An empty list gives 0.
        /// For example, drops of -30 and 20 give 30.
        /// </summary>
        private double GetMaxDP(List<SystemData> systems)
        {
            double absValue = 0;
            foreach (SystemData item in systems)
            {
                // Because the running value is never negative, both branches produce the maximum
                // absolute value seen so far.
                if (absValue == 0)
                {
                    absValue = Math.Abs(item.PressureDrop_pa);
                }
                else
                {
                    absValue = Math.Max(absValue, Math.Abs(item.PressureDrop_pa));
                }
            }

            return absValue;
        }
    }
}
