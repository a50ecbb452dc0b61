namespace AT.Communication.Protocols.APT_VERTI_2
{
    /// <summary>
    /// Has no underlying type, so it is int; codes 0x01 and 0x03 are not defined.
    /// </summary>
    public enum StatusCodes
    {
        Ok = 0x00,                  // Processed successfully
        InvalidValue = 0x02,        // Invalid value for the register
        Timeout = 0x04,             // Connection timeout
        ChecksumError = 0x05,       // Checksum error when downloading firmware
        ReadError = 0x06,           // Filesystem read error when downloading firmware
        ExtReadError = 0x07,        // External read error when downloading firmware
        BadUrl = 0x08,              // Invalid server URL (not IP:port or domain.net:port)
        Exception = 0x09,           // Unhandled exception on the device
        InvalidRegister = 0x0A      // Unsupported register
    }
}
