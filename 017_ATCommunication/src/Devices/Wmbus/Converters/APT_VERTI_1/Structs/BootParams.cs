namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents na1 boot params register.
    /// </summary>
    public class BootParams
    {
        /// <summary>
        /// Start address od bootloader procedure 
        /// </summary>
        public uint StartAddress { get; }

        /// <summary>
        /// Initializes new instance of the <see cref="BootParams"/>.
        /// </summary>
        public BootParams(uint startAddress)
        {
            // This is a class, so a reference may be null; Na1BootParams rejects null on both
            // encode and decode.
            StartAddress = startAddress;
        }
    }
}
