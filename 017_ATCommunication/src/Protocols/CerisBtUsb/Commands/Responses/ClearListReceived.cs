/*
 * Response class for the two-letter code "CL"; it carries no fields of its own.
 */
using AT.Communication.Protocols.CerisDongle.Commands.Responses;

namespace AT.Communication.Protocols.CerisBtUsb.Commands.Responses
{
    public class ClearListReceived : ResponseBase
    {
        public override string Command
        {
            get
            {
                return "CL";
            }
        }

        public ClearListReceived()
        {
        }
    }
}
