/*
 * NFC-V response for CmdReadDevice.
 */
namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses
{
    public class ReadDevice : N169ResponseBase
    {
        public override byte Code
        {
            get { return CommandCodes.CmdReadDevice; }
        }
    }
}
