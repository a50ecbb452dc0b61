/*
 * AtRegisterException raised with code RegisterIsReadOnly for the given register number.
 */
namespace AT.Communication.Exceptions
{
    public class AtRegisterIsReadOnlyException : AtRegisterException
    {
        public AtRegisterIsReadOnlyException(byte registerNumber) : base(AtErrorCodes.RegisterIsReadOnly, registerNumber)
        {
        }
    }
}
