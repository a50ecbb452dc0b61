/*
 * Request that only supplies the write-clock code; N169RequestBase frames its bytes.
 */
using System;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests
{
    public class WriteClockToDevice : N169RequestBase
    {
        public override Byte Code
        {
            get { return CommandCodes.CmdWriteClock; }
        }
    }
}
