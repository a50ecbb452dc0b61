/*
 * Decodes a 4-byte reset record. Byte 0 is the total count, and bytes 1 to 3 each pack two 4-bit
 * counters with the high nibble first, so each per-source counter ranges from 0 to 15.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public class EeReset : DecodingDataBase
	{
		public byte AllResets;
		public byte BorResets;
		public byte IllopResets;
		public byte IwdgResets;
		public byte PorResets;
		public byte SwimResets;
		public byte WwdgResets;

		internal override void Decode(byte[] encodedData)
		{
			AllResets = encodedData[0];
			// Example: byte 0x3A gives PorResets 3 and IwdgResets 10.
			PorResets = (byte)(encodedData[1] >> 4);
			IwdgResets = (byte)(encodedData[1] & 0xF);
			IllopResets = (byte)(encodedData[2] >> 4);
			SwimResets = (byte)(encodedData[2] & 0xF);
			WwdgResets = (byte)(encodedData[3] >> 4);
			BorResets = (byte)(encodedData[3] & 0xF);
		}

		public override string ToString()
		{
			return
				string.Format(
					"all: {0} por: {1} iwdg: {2} illop: {3} swim: {4} wwdg: {5} bor: {6}",
					AllResets,
					PorResets,
					IwdgResets,
					IllopResets,
					SwimResets,
					WwdgResets,
					BorResets);
		}
	}
}
