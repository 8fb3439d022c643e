namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// Ids of the shared parameters the plugins write. The numbers are the keys of the parameter
    /// definition file (its SharedParameter/MagiParameter and SharedParamId/ID values) and lie in
    /// the range 2000..2999, which CParameter reads as shared.
    /// </summary>
    public enum CSharedParamId
    {
        AHU_Height = 2001,
        AHU_Length = 2002,
        AHU_Width = 2003,
        CONFIGURATOR_STATIC_PRESSURE = 2004,
        COOLING_DIFFERENTIAL_PRESSURE = 2005,
        COOLING_FLOW = 2006,
        COOLING_LOAD = 2007,
        COOLING_TOTAL_PRESSURE = 2008,
        CalculatedPressureDrop = 2009,
        Circuit_number = 2010,
        CoolingPower = 2011,
        EW_DuctHydraulicLoss = 2012,
        EXEClass = 2013,
        ExtractAirFlow = 2014,
        ExtractPressureDrop = 2015,
        ExtractPressureLoss = 2016,
        HEATING_DIFFERENTIAL_PRESSURE = 2017,
        HEATING_FLOW = 2018,
        HEATING_LOAD = 2019,
        HEATING_TOTAL_PRESSURE = 2020,
        HeatingPower = 2021,
        IPClass = 2022,
        NationalCode = 2023,
        Object_ID = 2024,
        ProductCode = 2025,
        Pv_1 = 2026,
        Pv_2 = 2027,
        Pv_3 = 2028,
        Pv_4 = 2029,
        Pv_5 = 2030,
        RI_1 = 2031,
        RI_2 = 2032,
        RI_3 = 2033,
        RI_4 = 2034,
        RI_format = 2035,
        RI_group = 2036,
        SHPI_Sounds_dB = 2037,
        SUPPLIED_AIR_TOTAL_PRESSURE = 2038,
        SUPPLY_FLOW = 2039,
        ShowUnboundedOperationArea = 2040,
        SupplyAirFlow = 2041,
        SupplyPressureDrop = 2042,
        SupplyPressureLoss = 2043,
        SystemCode = 2044,
        UserCode = 2045,
        VolumeFlow = 2046,
        height = 2047,
        installationcode = 2048,
        length = 2049,
        ov1 = 2050,
        ov2 = 2051,
        ov3 = 2052,
        ov4 = 2053,
        width = 2054,
    }

    /// <summary>
    /// Ids of the family parameters (range 1000..1999, looked up by name); the definition file's
    /// FamilyParameter/MagiParameter and ParamId/ID values.
    /// </summary>
    public enum CParamId
    {
    }
}
