/*
 * Gets or creates registers by number and exposes UnsupportedRegisters.
 */
namespace AT.Communication.Registers
{
    public interface IRegisterInstanceProvider
    {
        IRegister GetOrCreateRegister(byte number);

        AT.Communication.Registers.Coders.UnsupportedRegisters UnsupportedRegisters { get; }
    }
}
