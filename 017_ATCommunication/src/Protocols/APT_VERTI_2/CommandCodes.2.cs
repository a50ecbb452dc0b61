namespace AT.Communication.Protocols.APT_VERTI_2
{
    /// <summary>
    /// Codes in the 0x2x range, with the firmware update at 0x3E.
    /// </summary>
    public enum CommandCodes : byte
    {
        WriteRegisters = 0x21,  // Write registers
        ReadRegisters = 0x22,   // Read registers
        SetServer = 0x23,       // Set IP and port for specified ORO server
        Disconnect = 0x24,      // Disconnect from server (if any), re-enable auto-connect
        UpdateFirmware = 0x3E   // Update firmware
    }
}
