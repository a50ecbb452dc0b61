namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents na1 bootloader radio link params register (RW 37 12).
    /// </summary>
    public class Na1BootloaderRadioLinkParams : RadioLinkConfig
    {
        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            // Layout, length and access all come from RadioLinkConfig; only the number differs.
            get { return 37; }
        }
    }
}
