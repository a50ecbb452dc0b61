/*
 * Holds six detector signal bytes, one for each detector number.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class DetectorsIntantageousValuesData
	{
		public byte Det10Signal;
		public byte Det13Signal;
		public byte Det21Signal;
		public byte Det24Signal;
		public byte Det32Signal;
		public byte Det35Signal;

		public override string ToString()
		{
			// Prints in the order 10, 21, 32, 13, 24, 35, then three pair differences computed as
			// int, so they can be negative: Det10 5 and Det13 3 give -2.
			return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, ({6}, {7}, {8})",
				Det10Signal,
				Det21Signal, Det32Signal, Det13Signal, Det24Signal, Det35Signal,
				Det13Signal - Det10Signal, Det24Signal - Det21Signal, Det35Signal - Det32Signal);
		}
	}
}
