/*
 * Request with no payload fields, identified by the ReadDev2 code from the GSM_01 command codes.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Requests
{
    public class CmdReadDev2: CommandDataRequest<Byte>
    {
		public override Byte Code
		{
			get { return AT_ELVEFEN_GSM_01.CommandCodes.ReadDev2; }
		}
    }
}
