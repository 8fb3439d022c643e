namespace Welvidor.Solribex
{
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Base kinds use 1–5; each side-specific value is the base kind times ten plus 1 for inlet or
    /// 2 for outlet, e.g. 31 is outdoor inlet.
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
        
        CONN_EXTRACT_IN = 21,
        
        CONN_EXTRACT_OUT = 22,
        
        CONN_OUTDOOR_IN = 31,
        
        CONN_OUTDOOR_OUT = 32,
        
        CONN_EXHAUST_IN = 41,
        
        CONN_EXHAUST_OUT = 42,
    }
}
