using AT.Communication.Exceptions;
using System;
using System.Runtime.Serialization;

namespace Apt.OmsFrame.Decoder.Exceptions
{
    [Serializable]
    class DecodeWmbusFrameException : Exception
    {
        /// <summary>
        /// Copied from the wrapped AtException, or UnknownError when the cause came from outside the AT
        /// library.
        /// </summary>
        public AtErrorCodes ErrorCode { get; set; }

        protected DecodeWmbusFrameException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public DecodeWmbusFrameException(AtException exception) : base($"On decode frame error occured:{exception.ErrorCode}", exception)
        {
            this.ErrorCode = exception.ErrorCode;
        }

        /// <summary>
        /// Used for failures that carry no AT error code, so the message always shows UnknownError.
        /// </summary>
        public DecodeWmbusFrameException(Exception exception) : base($"On decode frame error occured:{AtErrorCodes.UnknownError}", exception)
        {
            this.ErrorCode = AtErrorCodes.UnknownError;
        }
    }
}
