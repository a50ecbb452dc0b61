/*
 * Inherits the one-byte DevCode payload from CmdSetupDev1 and only changes the command code.
 */
using System;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Requests
{
    public class CmdSetupDev2 : CmdSetupDev1
    {
		public override Byte Code
		{
			get { return AT_ELVEFEN_GSM_01.CommandCodes.SetupDev2; }
		}
    }
}
