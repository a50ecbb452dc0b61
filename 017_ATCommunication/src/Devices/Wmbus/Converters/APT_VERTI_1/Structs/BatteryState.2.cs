/*
 * Immutable value for one battery reading. The BatteryState register builds it from an 8-byte
 * block and reads the same five properties back when encoding.
 */
using System;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    public struct BatteryState
    {
        public BatteryState(UInt16 voltage, Int16 temperature, UInt16 cycles, BatteryStates operatingState, byte level)
        {
            Voltage = voltage;
            Temperature = temperature;
            Cycles = cycles;
            OperatingState = operatingState;
            Level = level;
        }

        public UInt16 Voltage { get; }
        /// <summary>
        /// The value is signed, so the register writes it through a ushort cast to keep negative
        /// readings.
        /// </summary>
        public Int16 Temperature { get; }
        public UInt16 Cycles { get; }
        public BatteryStates OperatingState { get; }
        public byte Level { get; }
    }
}
