/*
 * Request with no payload, defined only by its command code, which the EnterStockMode constant
 * supplies.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class EnterStockMode : CommandDataRequest<byte>
    {
        public override byte Code
        {
            get { return CommandCodes.EnterStockMode; }
        }
    }
}
