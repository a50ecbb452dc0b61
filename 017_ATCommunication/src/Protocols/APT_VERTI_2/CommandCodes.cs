/*
 * APT_VERTI_2 command bytes 0x21 to 0x24, plus UpdateFirmware at 0x3E.
 */
namespace AT.Communication.Protocols.APT_VERTI_2
{
    public enum CommandCodes : byte
    {
        WriteRegisters = 0x21,
        ReadRegisters = 0x22,
        SetServer = 0x23,
        Disconnect = 0x24,
        UpdateFirmware = 0x3e
    }
}
