/*
 * Exception that FrameExceptionTranslator returns for the AT error code IncorrectReadDate. It
 * takes no arguments and has a fixed message.
 */
using System;
using System.Runtime.Serialization;

namespace Apt.OmsFrame.Decoder.Exceptions
{
    [Serializable]
    class IncorrectReadDateException : Exception
    {
        protected IncorrectReadDateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IncorrectReadDateException() : base("Date was not read from the device or was not synchronised with the system date.") { }
    }
}
