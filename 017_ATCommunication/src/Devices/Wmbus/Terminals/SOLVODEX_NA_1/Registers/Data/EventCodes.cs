/*
 * Names the SOLVODEX_NA_1 event bits: all sixteen bits of the ushort, one per member, from 0x01 to
 * 0x8000.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    enum EventCodes : ushort
    {
        MagneticField = 0x01,
        StrongLighting = 0x02,
        DeviceRemoved = 0x04,
        NoFlow = 0x08,
        MinFlow = 0x10,
        MaxFlow = 0x20,
        ReverseFlow = 0x40,
        WaterLeakage = 0x80,
        ProcessorReset = 0x0100,
        TipError = 0x0200,
        LowBatteryVoltage = 0x0400,
        WorkingTimeExceedBatteryLife = 0x0800,
        BatteryPowerOverflow = 0x1000,
        /// <summary>
        /// This bit has no member in the AT_Wmbus_16_1 set.
        /// </summary>
        InvalidProcesorRegisterValue = 0x2000,
        AccessError = 0x4000,
        InstructionExecuted = 0x8000,
    }
}
