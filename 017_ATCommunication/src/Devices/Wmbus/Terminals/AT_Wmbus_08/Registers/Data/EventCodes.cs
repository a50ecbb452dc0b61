/*
 * Names the AT_Wmbus_08 event bits, one per member from 1 to 0x4000; bits 8, 128 and 256 carry
 * different names than in AT_Wmbus_01.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
    enum EventCodes : ushort
    {
        ReverseFlow = 1,
        MaxFlow = 2,
        Leakeage = 4,
        NoFlow = 8,
        DeviceRemoved = 16,
        MagneticField = 32,
        WorkingDays = 64,
        DetectorsError = 128,
        LightExposure = 256,
        ResetPor = 512,
        ResetExtr = 1024,
        ResetBor = 2048,
        ResetIwdg = 4096,
        LowBatteryState = 8192,
        MinFlow = 0x4000,
    }
}
