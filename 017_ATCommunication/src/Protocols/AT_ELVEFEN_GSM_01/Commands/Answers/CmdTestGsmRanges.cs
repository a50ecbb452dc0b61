/*
 * Response that declares no payload fields and only supplies the TestGsmRanges command code.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers
{
	public class CmdTestGsmRanges : CommandDataResponse<byte, byte>
	{
		public override byte Code
		{
			get { return CommandCodes.TestGsmRanges; }
		}
	}
}
