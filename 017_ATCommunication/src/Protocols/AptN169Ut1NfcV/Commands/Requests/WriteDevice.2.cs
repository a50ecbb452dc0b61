/*
 * Request that only supplies the write-device code to the shared framing.
 */
using System;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests
{
    public class WriteDevice: N169RequestBase
    {
        public override Byte Code
        {
            get { return CommandCodes.CmdWriteDevice; }
        }
    }
}
