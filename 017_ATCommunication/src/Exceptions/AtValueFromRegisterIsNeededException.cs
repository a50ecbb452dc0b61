/*
 * AtRegisterException raised with code ValueFromRegisterIsNeeded, carrying the number of the
 * register involved.
 */
namespace AT.Communication.Exceptions
{
    public class AtValueFromRegisterIsNeededException : AtRegisterException
    {
        public AtValueFromRegisterIsNeededException(byte registerNumber)
            : base(AtErrorCodes.ValueFromRegisterIsNeeded, registerNumber)
        {
        }
    }
}
