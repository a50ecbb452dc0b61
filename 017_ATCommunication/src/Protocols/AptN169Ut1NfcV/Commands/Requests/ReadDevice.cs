/*
 * NFC-V request that sends the CmdReadDevice code.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests
{
    public class ReadDevice : N169RequestBase
    {
        public override byte Code
        {
            get { return AptN169Ut1NfcV.Commands.CommandCodes.CmdReadDevice; }
        }
    }
}
