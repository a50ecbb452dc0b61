/*
 * Decodes four reset counters from the first four bytes of the data.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class EeReset : DecodingDataBase
	{
		public byte AllResets;

		public byte PorResets;

		public byte IwdgResets;

		public byte IllopResets;

		internal override void Decode(byte[] encodedData)
		{
			AllResets = encodedData[0];
			PorResets = encodedData[1];
			IwdgResets = encodedData[2];
			IllopResets = encodedData[3];
		}

		public override string ToString()
		{
			// Prints the counters as all, illop, iwdg, por, which is not the order they are
			// decoded in.
			return string.Format("{0} {1} {2} {3}", AllResets, IllopResets, IwdgResets, PorResets);
		}
	}
}
