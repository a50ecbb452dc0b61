/*
 * Response identified by the write-device code; its payload is ignored on decode.
 */
using System;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses
{
    public class WriteDevice: N169ResponseBase
    {
        public override Byte Code
        {
            get { return CommandCodes.CmdWriteDevice; }
        }
    }
}
