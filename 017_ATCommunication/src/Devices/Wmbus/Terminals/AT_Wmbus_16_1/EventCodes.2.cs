/*
 * Event bit masks held in a ushort; MagneticField takes 0x01, bit 0x2000 has no member, and
 * InstructionExecuted takes the top bit 0x8000.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1
{
    internal enum EventCodes : ushort
    {
        MagneticField = 0x01,
        StrongLighting = 0x02,
        DeviceRemoved = 0x04,
        NoFlow = 0x08,
        MinFlow = 0x0010,
        MaxFlow = 0x20,
        ReverseFlow = 0x40,
        WaterLeakage = 0x80,
        ProcessorReset = 0x100,
        TipError = 0x200,
        LowBatteryVoltage = 0x400,
        WorkingTimeExceedBatteryLife = 0x800,
        BatteryPowerOverflow = 0x1000,
        AccessError = 0x4000,
        InstructionExecuted = 0x8000,
    }
}
