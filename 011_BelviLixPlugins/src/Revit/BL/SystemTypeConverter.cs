/*
 * Maps Revit duct and piping system types onto EWA_SystemType codes and returns EST_Undefined for
 * any type not handled.
 */
using System;

using MagiDefines;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;

namespace BelviLix.Plugins.Revit.BL
{
	[Serializable]
	public static class SystemTypeConverter
	{
        /// <summary>
        /// Supply air depends on flow direction: In gives EST_HVAC_Supply, Out gives
        /// EST_HVAC_Extract, and any other direction stays undefined. Exhaust air maps to
        /// EST_HVAC_Exhaust and return air to EST_HVAC_Outdoor whatever the direction. All other
        /// duct system types stay undefined.
        /// </summary>
        public static EWA_SystemType ConvertDuctSystemTypeToEWASystemType(DuctSystemType systemType, FlowDirectionType direction)
        {
            EWA_SystemType EWASystemType = EWA_SystemType.EST_Undefined;

            if (systemType == DuctSystemType.SupplyAir)
            {
                if (direction == FlowDirectionType.In)
                    EWASystemType = EWA_SystemType.EST_HVAC_Supply;
                else if (direction == FlowDirectionType.Out)
                    EWASystemType = EWA_SystemType.EST_HVAC_Extract;
            }
            else if (systemType == DuctSystemType.ExhaustAir)
            {
                EWASystemType = EWA_SystemType.EST_HVAC_Exhaust;
            }
            else if (systemType == DuctSystemType.ReturnAir)
            {
                EWASystemType = EWA_SystemType.EST_HVAC_Outdoor;
            }

            return EWASystemType;
        }

        public static EWA_SystemType ConvertPipingSystemTypeToEWASystemType(PipingSystem system)
        {
            EWA_SystemType EWASystemType = EWA_SystemType.EST_Undefined;

            // system must not be null; the next line reads its SystemType without a check.
            PipingSystem pipeSystem = system as PipingSystem;
            // Only hydronic supply and return are mapped; every other pipe system type stays
            // undefined.
            if (pipeSystem.SystemType == PipeSystemType.SupplyHydronic)
            {
                EWASystemType = EWA_SystemType.EST_HVAC_HydronicSupply;
            }
            else if (pipeSystem.SystemType == PipeSystemType.ReturnHydronic)
            {
                EWASystemType = EWA_SystemType.EST_HVAC_HydronicReturn;
            }

            return EWASystemType;
        }

	}
}
