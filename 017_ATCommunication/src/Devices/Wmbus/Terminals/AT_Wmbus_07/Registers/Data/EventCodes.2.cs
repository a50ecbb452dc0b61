/*
 * Event bit masks held in a ushort: fifteen members fill every bit from 0x01 to 0x4000 with no
 * gap, leaving only 0x8000 free. Bit 0x40 is named WorkingTimeExceedBatteryLife here.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers.Data
{
    #region ENUMs

    internal enum EventCodes : ushort
    {
        ReverseFlow = 0x01,
        MaxFlow = 0x02,
        Leakeage = 0x04,
        StateOmission = 0x08,
        DeviceRemoved = 0x10,
        MagneticField = 0x20,
        WorkingTimeExceedBatteryLife = 0x40,
        DetectorsError12 = 0x80,
        DetectorsError3 = 0x100,
        ResetPor = 0x200,
        ResetExtr = 0x400,
        ResetBor = 0x800,
        ResetIwdg = 0x1000,
        LowBatteryState = 0x2000,
        MinFlow = 0x4000,
    }
    #endregion
}
