/*
 * Event bit masks held in a ushort, fifteen members filling bits 0x01 to 0x4000; bit 0x08 is
 * NoFlow, 0x80 a single DetectorsError and 0x100 LightExposure.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
    #region ENUMs

    internal enum EventCodes : ushort
    {
        ReverseFlow = 0x01,
        MaxFlow = 0x02,
        Leakeage = 0x04,
        NoFlow = 0x08,
        DeviceRemoved = 0x10,
        MagneticField = 0x20,
        WorkingDays = 0x40,
        DetectorsError = 0x80,
        LightExposure = 0x100,
        ResetPor = 0x200,
        ResetExtr = 0x400,
        ResetBor = 0x800,
        ResetIwdg = 0x1000,
        LowBatteryState = 0x2000,
        MinFlow = 0x4000
    }
    #endregion
}
