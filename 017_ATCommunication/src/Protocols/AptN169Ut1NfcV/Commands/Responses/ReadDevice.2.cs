/*
 * Response identified by the read-device code; its payload is ignored.
 */
using System;

namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses
{
    public class ReadDevice : N169ResponseBase
    {
		public override Byte Code
		{
			get { return CommandCodes.CmdReadDevice; }
		}
    }
}
