/*
 * AtException that records the register number in Data under RegisterNumber and can wrap an inner
 * exception. It does not derive from AtRegisterException, so it has no RegisterNumber property.
 */
using System;
using AT.Communication.Exceptions;

namespace AT.Communication.Registers
{
    public class RegisterException : AtException
    {
        public RegisterException(AtErrorCodes errorCode, byte registerNumber)
            : base(errorCode)
        {
            Data.Add("RegisterNumber", registerNumber);
        }

        public RegisterException(AtErrorCodes errorCode, byte registerNumber, Exception innerException)
            : base(errorCode, innerException)
        {
            Data.Add("RegisterNumber", registerNumber);
        }
    }
}
