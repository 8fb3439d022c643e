namespace Welvidor.Solribex
{
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Base kinds use 1–5; each side-specific value is the base kind times ten plus 1 for inlet or
    /// 2 for outlet, e.g. 31 is outdoor inlet, and plus 3 or 4 for a cooling coil's chilled-water
    /// (CW) or direct-expansion (DX) connection on that side.
    /// </summary>
    public enum ConnectionTypeId
    {
        
        /// <summary>
        /// Zero is the default for an unset field of this type.
        /// </summary>
        CONN_NONE = 0,
        
        CONN_SUPPLY = 1,
        
        CONN_EXTRACT = 2,
        
        CONN_OUTDOOR = 3,
        
        CONN_EXHAUST = 4,
        
        CONN_EXTRACT_SPIGOT = 5,
        
        CONN_SUPPLY_IN = 11,
        
        CONN_SUPPLY_OUT = 12,
        
        CONN_SUPPLY_CW = 13,
        
        CONN_SUPPLY_DX = 14,
        
        CONN_EXTRACT_IN = 21,
        
        CONN_EXTRACT_OUT = 22,
        
        CONN_EXTRACT_CW = 23,
        
        CONN_EXTRACT_DX = 24,
        
        CONN_OUTDOOR_IN = 31,
        
        CONN_OUTDOOR_OUT = 32,
        
        CONN_OUTDOOR_CW = 33,
        
        CONN_OUTDOOR_DX = 34,
        
        CONN_EXHAUST_IN = 41,
        
        CONN_EXHAUST_OUT = 42,
        
        CONN_EXHAUST_CW = 43,
        
        CONN_EXHAUST_DX = 44,
    }
}
