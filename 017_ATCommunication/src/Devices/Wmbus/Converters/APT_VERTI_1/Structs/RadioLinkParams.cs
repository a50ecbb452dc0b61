namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents na1 radio link params register.
    /// </summary>
    public struct RadioLinkParams
    {
        /// <summary>
        /// RF center frequency for sending to meter.
        /// </summary>
        public uint ToMeterFrequency { get; }

        /// <summary>
        /// RF center frequency for receiving from meter.
        /// </summary>
        public uint FromMeterFrequency { get; }

        /// <summary>
        /// Radio module output power in dBm.
        /// </summary>
        public sbyte OutputPower { get; }

        /// <summary>
        /// RSSI threshold for squelch (in dBm).
        /// </summary>
        public byte Squelech { get; }

        /// <summary>
        /// Reserved.
        /// </summary>
        public byte[] Reserved { get; }

        /// <summary>
        /// Initializes new instance of the <see cref="RadioLinkParams"/>.
        /// </summary>
        public RadioLinkParams(uint toMeterFrequency, 
            uint fromMeterFrequency, sbyte outputPower, byte squelech, byte[] reserved)
        {
            // Reserved is stored and returned as the same array, so changes made by the caller
            // show through here. No length or range is checked.
            ToMeterFrequency = toMeterFrequency;
            FromMeterFrequency = fromMeterFrequency;
            OutputPower = outputPower;
            Squelech = squelech;
            Reserved = reserved;
        }
    }
}
