/*
 * Response that passes its register bytes through unchanged: they are stored as given on decode
 * and returned as is on encode.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers
{
	public class CmdReadRegs : CommandDataResponse<byte, byte>
	{
		public byte[] RegistersData { get; private set; }

		public override byte Code
		{
			get { return CommandCodes.ReadRegisters; }
		}

		public CmdReadRegs(byte[] registersData)
		{
			RegistersData = registersData;
		}

		public CmdReadRegs() { }

		protected override void OnDecode(byte[] encodedData)
		{
			// Keeps the received array itself, not a copy.
			RegistersData = encodedData;
		}

		protected override byte[] OnEncode()
		{
			return RegistersData;
		}
	}
}
