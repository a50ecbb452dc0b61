/*
 * NFC-V request that sends the CmdWriteDevice code.
 */
namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests
{
    public class WriteDevice : N169RequestBase
    {
        public override byte Code
        {
            get { return AptN169Ut1NfcV.Commands.CommandCodes.CmdWriteDevice; }
        }
    }
}
