/*
 * Device error codes 0x00–0x06. NoErrors is 0x00, which is also the enum's default value.
 */
namespace AT.Communication.Protocols.BT1.Commands.Data
{
    public enum DeviceErrors
    {
        NoErrors = 0x00,
        InvalidPinCode = 0x01,
        InvalidInstructionCode = 0x02,
        InvalidRegisterNumber = 0x03,
        WrongDataAmount = 0x04,
        InvalidCrc = 0x05,
        TooManyParameters = 0x06
    }
}
