/*
 * The reply to an image-upload request, holding a single status byte. Encoding and decoding come
 * from ResponseBase, and only the Na1UploadImage code is set here.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class Na1UploadImage
        : ResponseBase
    {
        public Na1UploadImage() : base()
        { }

        public Na1UploadImage(byte[] encodedData) : base(encodedData)
        { }

        public Na1UploadImage(StatusCodes statusCode) : base(statusCode)
        { }

        public override CommandCodes Code => CommandCodes.Na1UploadImage;
    }
}
