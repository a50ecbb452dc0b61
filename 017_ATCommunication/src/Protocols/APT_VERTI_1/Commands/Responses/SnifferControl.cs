/*
 * The reply to a sniffer-control request, carrying the one status byte from ResponseBase and
 * fixing the SnifferControl command code.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class SnifferControl
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.SnifferControl;

        public SnifferControl()
        { }

        public SnifferControl(StatusCodes statusCode)
            : base(statusCode)
        { }

        public SnifferControl(byte[] encodedData)
            : base(encodedData)
        { }
    }
}
