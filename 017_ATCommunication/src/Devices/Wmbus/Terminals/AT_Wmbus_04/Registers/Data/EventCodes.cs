/*
 * Names the AT_Wmbus_04 event bits, one bit per member; bits 0x01, 0x10, 0x20, 0x100 and 0x8000
 * have no name here.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers.Data
{
    enum EventCodes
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
}
