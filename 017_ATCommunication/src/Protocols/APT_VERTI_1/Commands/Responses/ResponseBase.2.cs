/*
 * Base for the response types: it keeps the status byte at index 0 of the encoded response and
 * gives status-only responses their whole encode and decode. Derived responses that carry extra
 * data override OnDecode and OnEncode. They call DecodeErrorCode when the payload is too short to
 * hold that data.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    /// <summary>
    /// APT response base class
    /// </summary>
    public abstract class ResponseBase : CommandDataResponse<CommandCodes, StatusCodes>
    {
        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public ResponseBase() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public ResponseBase(byte[] encodedData) { Decode(encodedData); }

        /// <summary>
        /// Status-only responses use this constructor to set the status and encode it at once,
        /// giving a one-byte payload.
        /// </summary>
        public ResponseBase(StatusCodes statusCode)
        {
            StatusCode = statusCode;
            Encode();
        }
        #endregion

        #region properties
        /// <summary>
        /// apt response is exception response
        /// </summary>
        public bool IsExceptionResponse => StatusCode != StatusCodes.NoExceptionFound;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            if (encodedData.Length < 1) throw new ArgumentOutOfRangeException(nameof(encodedData));

            StatusCode = (StatusCodes)encodedData[0];
        }

        protected override byte[] OnEncode() => new byte[] { (byte)StatusCode };
        #endregion

        protected void DecodeErrorCode(byte[] encodedData)
        {
            // A payload too short for the success layout must carry a non-zero status byte, so an
            // empty array or a zero first byte is rejected. Callers check for null before calling.
            if (encodedData.Length < 1 || encodedData[0] == 0x00)
                throw new ArgumentOutOfRangeException(nameof(encodedData));

            StatusCode = (StatusCodes)encodedData[0];
        }
    }
}
