/*
 * Response with no payload fields of its own; it only supplies the SetupDev1 command code.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Responses
{
    public class CmdSetupDev1 : CommandDataResponse<Byte, Byte>
    {
		public override Byte Code
		{
			get { return AT_ELVEFEN_GSM_01.CommandCodes.SetupDev1; }
		}
	}
}
