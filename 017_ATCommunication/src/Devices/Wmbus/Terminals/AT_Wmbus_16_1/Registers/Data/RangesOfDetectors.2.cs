/*
 * Plain holder of a maximum and a minimum byte for each of three detectors, with no logic.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class RangesOfDetectors
	{
		public byte Det1Max;

		public byte Det1Min;

		public byte Det2Max;

		public byte Det2Min;

		public byte Det3Max;

		public byte Det3Min;
	}
}
