/*
 * Instruction codes 0–2: read a register, write a register, reset the error flags.
 */
namespace AT.Communication.Protocols.BT1.Commands.Data
{
    public enum DeviceInstructionCodes
    {
        ReadRegister = 0x00,
        WriteRegister = 0x01,
        ResetErrorsFlags = 0x02
    }
}
