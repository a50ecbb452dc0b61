namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    /// <summary>
    /// 0x03 has bit 0x01 set as well, so test for these as whole values rather than as flags.
    /// </summary>
    public enum DeviceControlCommands : byte
    {
        /// <summary>
        /// Include active high transmit signal (CEN)
        /// </summary>
        Bluetooth = 0x01,

        /// <summary>
        /// Include wakeup-capable high transmit signal (NCEN)
        /// </summary>
        CerisOrVerti = 0x03,
    }
}
