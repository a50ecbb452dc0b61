/*
 * Names the AT_Wmbus_16_1 event flags, one bit per member in a 16-bit word.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1
{
    /// <summary>
    /// Same bit layout as the SOLVODEX_NA_1 event codes. Bit 0x2000 has no name here.
    /// </summary>
    public enum EventCodes : ushort
    {
        /// <summary>
        /// Bits rise by doubling with no gap from 0x0001 through 0x1000.
        /// </summary>
        MagneticField                 = 0x0001,
        StrongLighting                = 0x0002,
        DeviceRemoved                 = 0x0004,
        NoFlow                        = 0x0008,
        MinFlow                       = 0x0010,
        MaxFlow                       = 0x0020,
        ReverseFlow                   = 0x0040,
        WaterLeakage                  = 0x0080,
        ProcessorReset                = 0x0100,
        TipError                      = 0x0200,
        LowBatteryVoltage             = 0x0400,
        WorkingTimeExceedBatteryLife  = 0x0800,
        BatteryPowerOverflow          = 0x1000,
        /// <summary>
        /// The SOLVODEX_NA_1 set names the skipped bit InvalidProcesorRegisterValue, so casting a
        /// raw word with that bit set gives a value that matches no member here.
        /// </summary>
        AccessError                   = 0x4000,
        InstructionExecuted           = 0x8000
    }
}
