/*
 * Response to the enter-bootload command with no payload of its own beyond ResponseBase; Code
 * gives the value Frame writes, with bit 7 set, as the frame's first byte.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class EnterBootload : ResponseBase
    {
        #region Constructors

        public EnterBootload()
        {
        }

        public EnterBootload(StatusCodes statusCode)
            : base(statusCode)
        {
        }

        public EnterBootload(byte[] encodedData)
            : base(encodedData)
        {
        }

        #endregion

        public override CommandCodes Code => CommandCodes.EnterBootload;
    }
}
