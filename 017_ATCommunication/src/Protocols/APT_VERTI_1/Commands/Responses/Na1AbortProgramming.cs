/*
 * The reply to a bootloader abort request. It carries only the status byte handled by
 * ResponseBase, and this class just fixes the Na1AbortProgramming command code.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class Na1AbortProgramming
        : ResponseBase
    {
        public Na1AbortProgramming() : base()
        { }

        public Na1AbortProgramming(byte[] encodedData) : base(encodedData)
        { }

        public Na1AbortProgramming(StatusCodes statusCode) : base(statusCode)
        { }

        public override CommandCodes Code => CommandCodes.Na1AbortProgramming;
    }
}
