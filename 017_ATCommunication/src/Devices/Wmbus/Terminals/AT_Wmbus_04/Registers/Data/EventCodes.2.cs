/*
 * Event bit masks on the default int base; bits 0x01, 0x10, 0x20, 0x80 and 0x100 have no member
 * here.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Data
{
    #region ENUMs
    internal enum EventCodes
    {
        MaxFlow = 0x02,
        Leakeage = 0x04,
        NoFlow = 0x08,
        WorkingTimeExceedBatteryLife = 0x40,
        ResetPor = 0x200,
        ResetExtr = 0x400,
        ResetBor = 0x800,
        ResetIwdg = 0x1000,
        LowBatteryState = 0x2000,
        MinFlow = 0x4000,
    }
    #endregion
    
}
