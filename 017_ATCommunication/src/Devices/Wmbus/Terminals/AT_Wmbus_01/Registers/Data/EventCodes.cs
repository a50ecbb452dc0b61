/*
 * Names the AT_Wmbus_01 event bits, one distinct power of two per member from 1 to 8192, so a set
 * of events fits in one 16-bit word.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers.Data
{
    enum EventCodes : ushort
    {
        ReverseFlow = 1,
        MaxFlow = 2,
        Leakeage = 4,
        StateOmission = 8,
        DeviceRemoved = 16,
        MagneticField = 32,
        WorkingDays = 64,
        DetectorsError12 = 128,
        DetectorsError3 = 256,
        ResetPor = 512,
        ResetExtr = 1024,
        ResetBor = 2048,
        ResetIwdg = 4096,
        LowBatteryState = 8192
    }
}
