/*
 * Exception that FrameExceptionTranslator returns for the InvalidEncryptionKey error code. It
 * carries the key that was used so callers can see it.
 */
using System;
using System.Runtime.Serialization;

namespace Apt.OmsFrame.Decoder.Exceptions
{
    [Serializable]
    class InvalidEncryptionKeyException : Exception
    {
        /// <summary>
        /// Holds the key exactly as FrameExceptionTranslator passed it in.
        /// </summary>
        public byte[] InvalidAes { get; set; }

        protected InvalidEncryptionKeyException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public InvalidEncryptionKeyException(byte[] aes) : base("Invalid encryption key for device.")
        {
            InvalidAes = aes;
        }
    }
}
