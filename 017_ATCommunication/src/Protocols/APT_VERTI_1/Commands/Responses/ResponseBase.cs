/*
 * The base for replies whose first byte is a status code, with subclasses extending the payload
 * after it. Constructors either decode received bytes or encode at once from a status. The default
 * payload is the status byte alone.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public abstract class ResponseBase
        : CommandDataResponse<CommandCodes, StatusCodes>
    {
        /// <summary>
        /// True for any status other than Success, whatever else the payload holds.
        /// </summary>
        public bool IsExceptionResponse => StatusCode != StatusCodes.Success;

        public ResponseBase()
        { }

        public ResponseBase(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public ResponseBase(StatusCodes statusCode)
        {
            StatusCode = statusCode;
            // Encodes immediately, so a subclass that adds fields to the payload must set them and
            // call Encode itself.
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (encodedData.Length < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(encodedData));
            }

            StatusCode = (StatusCodes)encodedData[0];
        }

        protected override byte[] OnEncode()
        {
            return new[]
                   {
                       (byte)StatusCode
                   };
        }

        /// <summary>
        /// Subclasses call this when a payload is too short for a success body. Only a nonzero
        /// first byte is accepted as an error status; an empty payload or a zero byte throws. The
        /// caller must already have checked for null.
        /// </summary>
        protected void DecodeErrorCode(byte[] encodedData)
        {
            if (encodedData.Length < 1 || encodedData[0] == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(encodedData));
            }

            StatusCode = (StatusCodes)encodedData[0];
        }
    }
}
