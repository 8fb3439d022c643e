/*
 * Base class for shunt operations that a platform-specific service must supply. Insert and update
 * methods are abstract. The virtual readers return empty objects or null unless overridden.
 * UpdateShuntData takes the shunt by ref, so an implementation may replace the caller's instance.
 */
using System;
using System.Collections.Generic;

namespace BelviLix.Plugins.Models.Shunt
{
    public abstract class ShuntService
    {
        public abstract bool InsertShunt(Shunt shunt);

        public virtual PrimaryCircuit ReadPrimaryCircuitDataFromSystem(List<BelviLixProjectSystem> heatingSystems, int systemID)
        {
            return new PrimaryCircuit();
        }

        public virtual SecondaryCircuit ReadSecCircuitPipeData(List<BelviLixProjectSystem> heatingSystems, PrimaryCircuit primCircuit)
        {
            return new SecondaryCircuit();
        }

        /// <summary>
        /// Null means no pressure requirement was read, which is what the base always returns.
        /// </summary>
        public virtual double? ReadPrimCircuitPressureRequirement(List<BelviLixProjectSystem> heatingSystems)
        {
            return null;
        }

        public virtual Shunt ShuntSelection(String prompt)
        {
            return new Shunt();
        }

        public abstract void UpdateSingleShunt(Shunt belviLixShunt, Shunt updatedShunt);

        public abstract List<string> UpdateMultipleShunts(List<Shunt> belviLixShuntList, List<Shunt> updatedShuntList);

        public abstract void UpdateShuntData(ref Shunt shunt, double? pressureReq, List<BelviLixProjectSystem> heatingSystems);
    }
}
