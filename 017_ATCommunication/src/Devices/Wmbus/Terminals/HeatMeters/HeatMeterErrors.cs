/*
 * Heat meter error flags in a 16-bit word; bits 0x02, 0x10 and 0x80 have no name, and T2 sits
 * below T1.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters
{
    [Flags]
    public enum HeatMeterErrors : ushort
    {
        ThePrimarySupply = 0x01,
        TemperatureSensorT2 = 0x04,
        TemperatureSensorT1 = 0x08,
        TemperatureSensorT3 = 0x20,
        LeakInTheColdWaterSystem = 0x40,
        LeakInTheHeatSystem = 0x100,
        BurstingInTheHeatSystem = 0x200,
    }
}
