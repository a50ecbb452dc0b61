namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents radio state.
    /// </summary>
    public struct RadioState
    {
        /// <summary>
        /// Initializes new instance of the <see cref="RadioState"/>.
        /// </summary>
        public RadioState(ushort afcRead, byte temperature, byte opMode, ushort irqFlags)
        {
            // All fields are raw values with no scaling. Temperature here is an unsigned byte,
            // unlike the signed Temperature in BatteryState.
            AfcRead = afcRead;
            Temperature = temperature;
            OpMode = opMode;
            IrqFlags = irqFlags;
        }

        /// <summary>
        /// Defines AFC correction value.
        /// </summary>
        public ushort AfcRead { get; }

        /// <summary>
        /// Defines temperature.
        /// </summary>
        public byte Temperature { get; }

        /// <summary>
        /// Defines operation mode.
        /// </summary>
        public byte OpMode { get; }

        /// <summary>
        /// Defines IRQ flags.
        /// </summary>
        public ushort IrqFlags { get; }
    }
}
