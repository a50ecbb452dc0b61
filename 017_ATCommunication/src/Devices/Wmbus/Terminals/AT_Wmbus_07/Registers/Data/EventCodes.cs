/*
 * Names the AT_Wmbus_07 event bits: the fourteen bits of the AT_Wmbus_01 set, with bit 64 named
 * WorkingTimeExceedBatteryLife, plus MinFlow at 0x4000.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers.Data
{
     enum EventCodes : ushort
    {
        ReverseFlow = 1,
        MaxFlow = 2,
        Leakeage = 4,
        StateOmission = 8,
        DeviceRemoved = 16,
        MagneticField = 32,
        WorkingTimeExceedBatteryLife = 64,
        DetectorsError12 = 128,
        DetectorsError3 = 256,
        ResetPor = 512,
        ResetExtr = 1024,
        ResetBor = 2048,
        ResetIwdg = 4096,
        LowBatteryState = 8192,
        MinFlow = 0x4000,
    }
}
