/*
 * Response class for the two-letter code "SR"; it adds no fields to the shared response base.
 */
using AT.Communication.Protocols.CerisDongle.Commands.Responses;

namespace AT.Communication.Protocols.CerisBtUsb.Commands.Responses
{
    public class SendEndPointsToReadReceived : ResponseBase
    {
        public override string Command
        {
            get
            {
                return "SR";
            }
        }

        public SendEndPointsToReadReceived()
        {
        }
    }
}
