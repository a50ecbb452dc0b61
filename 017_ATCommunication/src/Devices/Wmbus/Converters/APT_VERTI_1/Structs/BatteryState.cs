using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Conversion;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents battery state register.
    /// </summary>
    public struct BatteryState
    {
        /// <summary>
        /// Initializes new instance of the <see cref="BatteryState"/>.
        /// </summary>
        public BatteryState(ushort voltage, short temperature, ushort cycles, BatteryStates operatingState, byte level)
        {
            // A plain value holder; the Registers.BatteryState class does the byte layout. Level
            // is checked to be at most 100 only on encode, so this constructor accepts any value.
            // Temperature is signed and may be below zero.
            Voltage = voltage;
            Temperature = temperature;
            Cycles = cycles;
            OperatingState = operatingState;
            Level = level;
        }

        /// <summary>
        /// Defines battery voltage in mV.
        /// </summary>
        public ushort Voltage { get; }

        /// <summary>
        /// Defines temperature in degree Celsius.
        /// </summary>
        public short Temperature { get; }

        /// <summary>
        /// Defines charging cycles/discharging.
        /// </summary>
        public ushort Cycles { get; }

        /// <summary>
        /// Defines battery operating state.
        /// </summary>
        public BatteryStates OperatingState { get; }

        /// <summary>
        /// Defines battery level in percent.
        /// </summary>
        public byte Level { get; }
    }
}
