/*
 * Defines enums for wireless M-Bus device types, measured value kinds, units and CRC starting
 * values, each member with an explicit numeric code.
 */
namespace WmbusStandard
{
    /* DeviceTypes */
    public enum DeviceTypes
    {
        /// <summary>
        /// The codes are sparse: 0x06 and 0x10 to 0x14 have no member, so casting such a byte gives
        /// an unnamed value that Enum.IsDefined rejects.
        /// </summary>
        Other                          = 0x00,
        Oil                            = 0x01,
        Electricity                    = 0x02,
        Gas                            = 0x03,
        Heat                           = 0x04,
        Steam                          = 0x05,
        Water                          = 0x07,
        Heat_Cost_Allocator            = 0x08,
        Compressed_Air                 = 0x09,
        Cooling_load_meter_outlet      = 0x0A,
        Cooling_load_meter_inlet       = 0x0B,
        Heat_inlet                     = 0x0C,
        Heat_Cooling_load_meter        = 0x0D,
        Bus_System_component           = 0x0E,
        Unknown_Medium                 = 0x0F,
        Hot_water                      = 0x15,
        Cold_water                     = 0x16,
        Dual_register                  = 0x17,
        Pressure                       = 0x18,
        A_D_Converter                  = 0x19,
        Valve                          = 0x21,
    }

    /* ValueTypes */
    public enum ValueTypes
    {
        /// <summary>
        /// These kinds group the Units members by name, for example VOLUME with VOLUME_L and
        /// TIMESPAN with the TIME_ members.
        /// </summary>
        Unknown    = 0x00,
        ENERGY     = 0x01,
        VOLUME     = 0x02,
        MASS       = 0x03, 
        TIMESPAN   = 0x04, 
        POWER      = 0x05,
        VOLUME_FLOW = 0x06,
        MASS_FLOW  = 0x07, 
        TEMP       = 0x08,  
        PRESSURE   = 0x09,
        DATETIME   = 0x0A
    }

    /* Units */
    public enum Units
    {
        No_unit         = 0x00,
        ENERGY_Wh       = 0x01,
        ENERGY_KJ       = 0x02,
        VOLUME_L        = 0x03,
        MASS_kG         = 0x04,
        TIME_Seconds    = 0x05,
        TIME_Minutes    = 0x06,
        TIME_Hours      = 0x07,
        TIME_Days       = 0x08,
        POWER_W         = 0x09,
        /// <summary>
        /// Values switch from hex to decimal here but keep counting, 0x09 then 10, so Units has no
        /// gaps from 0 to 18.
        /// </summary>
        POWER_KJ_h      = 10,
        VOLUME_FLOW_L_h = 11,
        VOLUME_FLOW_L_min = 12,
        VOLUME_FLOW_mL_s = 13,
        MASS_FLOW_kG_h =  14,
        TEMP_C         = 15,
        TEMP_mK        = 16,
        PRESSURE_mBar  = 17,
        DATETIME       = 18
    }

    /// <summary>
    /// init values for CRC
    /// </summary>
    public enum InitialCrcValue
    {
        /// <summary>
        /// Same member names and values as ATCompactLib.Communication.InitialCrcValue, but a
        /// separate type, so converting between the two needs a cast through int.
        /// </summary>
        Zeros = 0x0000,
        NonZero1 = 0xffff,
        NonZero2 = 0x1d0f,
    }
}
