/*
 * Immutable pair of year and month bytes, set only through the constructor.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public class BatteryLife
	{
		public byte Year { get; private set; }

		public byte Month { get; private set; }

		public BatteryLife(byte year, byte month)
		{

			Year = year;
			Month = month;
		}
	}
}
