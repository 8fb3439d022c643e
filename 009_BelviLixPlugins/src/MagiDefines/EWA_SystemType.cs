namespace MagiDefines
{
    /// <summary>
    /// System type of a duct or pipe system. The parts spell the same types in several ways (the
    /// models, the Revit converter, the Revit AHU layer and the selection views): each spelling is
    /// a member, and the members of one type share its value.
    /// </summary>
    public enum EWA_SystemType
    {
        EWA_SUBSYSTEMTYPE_NONE = 0,
        EST_Undefined = 0,
        EWA_Undefined = 0,
        EmptySystem = 0,
        EWA_ST_UNCLASSIFIED = 0,
        kSTypeUnknown = 0,

        EWA_SUBSYSTEMTYPE_SUPPLY = 1,
        EST_HVAC_Supply = 1,
        EWA_SuAirD = 1,
        kSTypeSupply = 1,

        EWA_SUBSYSTEMTYPE_OUTDOOR = 2,
        EST_HVAC_Outdoor = 2,
        EWA_ODAirD = 2,
        kSTypeOutdoor = 2,

        EWA_SUBSYSTEMTYPE_EXTRACT = 3,
        EST_HVAC_Extract = 3,
        EWA_EtAirD = 3,
        kSTypeExtract = 3,

        EWA_SUBSYSTEMTYPE_EXHAUST = 4,
        EST_HVAC_Exhaust = 4,
        EWA_ExAirD = 4,
        kSTypeExhaust = 4,

        /// <summary>Heating or cooling water in (hydronic supply).</summary>
        EWA_SYSTEMTYPE_HEAT = 5,
        HeatingInlet = 5,
        EST_HVAC_HydronicSupply = 5,
        kSTypePitch = 5,
        EWA_HVAC = 5,

        /// <summary>Heating or cooling water out (hydronic return).</summary>
        EWA_SYSTEMTYPE_HEAT_RETURN = 6,
        HeatingOutlet = 6,
        EST_HVAC_HydronicReturn = 6,
        kSTypePitchReturn = 6,
        EWA_Cooling = 6,

        EWA_SYSTEMTYPE_SEWER = 7
    }
}
