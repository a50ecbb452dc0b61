/*
 * Device control command bytes 0x01 and 0x03; 0x02 has no member.
 */
namespace AT.Communication.Protocols.APT_VERTI_1.Enums
{
    public enum DeviceControlCommands : byte
    {
        Bluetooth = 0x01,
        AppSelect = 0x03
    }
}
