/*
 * Holds one byte threshold for each of three detectors; ToString lists them in order.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class ThresholdsOfDetectors
	{
		public byte Det1;

		public byte Det2;

		public byte Det3;

		public override string ToString()
		{
			return string.Format("progi: DET1 = {0}, DET2 = {1}, DET3 = {2}", Det1, Det2, Det3);
		}
	}
}
