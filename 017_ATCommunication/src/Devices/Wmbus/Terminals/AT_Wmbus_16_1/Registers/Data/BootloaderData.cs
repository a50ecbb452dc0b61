/*
 * Holds a page number and its bytes. ToString shows both, prints "null" for unset page bytes and
 * leaves Data out.
 */
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class BootloaderData
	{
		public byte[] Data;

		public byte NumberOfPage;

		public byte[] PageBytes;

		public override string ToString()
		{
			return string.Format("nr strony {0} dane strony: {1}", NumberOfPage, PageBytes == null ? "null" : ArrayExtension.ToString(PageBytes));
		}
	}
}
