/*
 * NFC-V response for CmdWriteClock.
 */
namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses
{
    public class WriteClock : N169ResponseBase
    {
        public override byte Code
        {
            get { return CommandCodes.CmdWriteClock; }
        }
    }
}
