/*
 * Base for register errors: it stores the register number in Data under RegisterNumber, and the
 * RegisterNumber property unboxes it back to byte.
 */
namespace AT.Communication.Exceptions
{
    public abstract class AtRegisterException : AtException
    {
        protected AtRegisterException(AtErrorCodes atErrorCode, byte registerNumber) : base(atErrorCode)
        {
            this.Data["RegisterNumber"] = registerNumber;
        }

        public byte RegisterNumber
        {
            get { return (byte)Data["RegisterNumber"]; }
        }
    }
}
