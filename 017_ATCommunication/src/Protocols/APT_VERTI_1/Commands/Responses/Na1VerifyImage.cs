/*
 * The reply to an image-verify request. The payload is the status byte alone, handled by
 * ResponseBase, and this class supplies only the Na1VerifyImage code.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class Na1VerifyImage
        : ResponseBase
    {
        public Na1VerifyImage() : base()
        { }

        public Na1VerifyImage(byte[] encodedData) : base(encodedData)
        { }

        public Na1VerifyImage(StatusCodes statusCode) : base(statusCode)
        { }

        public override CommandCodes Code => CommandCodes.Na1VerifyImage;
    }
}
