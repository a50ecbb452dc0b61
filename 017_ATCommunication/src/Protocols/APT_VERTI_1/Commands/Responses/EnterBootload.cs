/*
 * The reply to an enter-bootload request. It consists of the single status byte that ResponseBase
 * encodes and decodes, tagged with the EnterBootload code.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class EnterBootload
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.EnterBootload;

        public EnterBootload()
        { }

        public EnterBootload(StatusCodes statusCode)
            : base(statusCode)
        { }

        public EnterBootload(byte[] encodedData)
            : base(encodedData)
        { }
    }
}
