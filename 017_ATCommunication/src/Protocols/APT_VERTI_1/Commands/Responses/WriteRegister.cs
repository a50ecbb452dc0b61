/*
 * The reply to a register write. It holds only the status byte handled by ResponseBase, and the
 * WriteRegister command code is fixed here.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class WriteRegister
        : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.WriteRegister;

        public WriteRegister()
        { }

        public WriteRegister(byte[] encodedData)
            : base(encodedData)
        { }

        public WriteRegister(StatusCodes statusCode)
            : base(statusCode)
        { }
    }
}
