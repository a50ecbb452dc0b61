/*
 * Exception that FrameExceptionTranslator returns for the NoEncryptionKey error code. It has a
 * fixed message.
 */
using System;
using System.Runtime.Serialization;

namespace Apt.OmsFrame.Decoder.Exceptions
{
    [Serializable]
    class MissingEncryptionKeyException : Exception
    {
        protected MissingEncryptionKeyException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public MissingEncryptionKeyException() : base("Aes key is missing.") { }
    }
}
