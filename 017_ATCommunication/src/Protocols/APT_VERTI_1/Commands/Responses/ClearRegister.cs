/*
 * The reply to a clear-register request, carrying only the status byte. All encoding and decoding
 * comes from ResponseBase, with the code fixed to ClearRegister.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class ClearRegister
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.ClearRegister;

        public ClearRegister()
        { }

        public ClearRegister(StatusCodes statusCode)
            : base(statusCode)
        { }

        public ClearRegister(byte[] encodedData)
            : base(encodedData)
        { }
    }
}
