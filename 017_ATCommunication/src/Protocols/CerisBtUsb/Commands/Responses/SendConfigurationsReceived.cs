/*
 * Response class for the two-letter code "SK"; it adds no fields to the shared response base.
 */
using AT.Communication.Protocols.CerisDongle.Commands.Responses;

namespace AT.Communication.Protocols.CerisBtUsb.Commands.Responses
{
    public class SendConfigurationsReceived : ResponseBase
    {
        public override string Command
        {
            get
            {
                return "SK";
            }
        }

        public SendConfigurationsReceived()
        {
        }
    }
}
