/*
 * Maps an exception raised by a terminal to one of the decoder's exception types. AT error codes
 * for read date, invalid key and missing key each get their own type. Every other exception
 * becomes DecodeWmbusFrameException.
 */
using Apt.OmsFrame.Decoder.Exceptions;
using AT.Communication.Exceptions;
using System;

namespace Apt.OmsFrame.Decoder
{
    static class FrameExceptionTranslator
    {
        public static Exception TranslateTerminalError(Exception terminalException, byte[] cryptographicKey)
        {
            // Only AtException carries an error code, so only it goes through the switch.
            if (terminalException is AtException atException)
            {
                switch (atException.ErrorCode)
                {
                    case AtErrorCodes.IncorrectReadDate:
                        return new IncorrectReadDateException();
                    case AtErrorCodes.InvalidEncryptionKey:
                        // The key is passed in so the exception can show which key was rejected.
                        return new InvalidEncryptionKeyException(cryptographicKey);
                    case AtErrorCodes.NoEncryptionKey:
                        return new MissingEncryptionKeyException();
                    default:
                        // Keeps the original error code on the wrapper, for example codes other
                        // than the three above.
                        return new DecodeWmbusFrameException(terminalException as AtException);
                }
            }
            // Exceptions not from the AT library are wrapped with ErrorCode UnknownError.
            return new DecodeWmbusFrameException(terminalException);
        }
    }
}
