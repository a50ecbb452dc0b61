/*
 * Builds the AtException raised for a rejected encryption key, tagged with the
 * InvalidEncryptionKey error code.
 */
using AT.Communication.Exceptions;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    internal static class ExceptionFactory
    {
        #region Public Methods

        public static AtException CreateInvalidEncryptionKeyException()
        {
            return new AtException(AtErrorCodes.InvalidEncryptionKey);
        }
        #endregion Public Methods
    }
}
