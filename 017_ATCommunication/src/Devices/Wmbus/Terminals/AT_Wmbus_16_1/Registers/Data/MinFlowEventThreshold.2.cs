/*
 * Holds a decimal flow threshold and a decimal volume; ToString prints both with Polish labels.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class MinFlowEventThreshold
	{
		public decimal FlowThresholdDt { get; set; }

		public decimal Volume { get; set; }

		public override string ToString()
		{
			return string.Format("próg przepływu dt: {0} objętość/czas pomiaru: {1}", FlowThresholdDt, Volume);
		}
	}
}
