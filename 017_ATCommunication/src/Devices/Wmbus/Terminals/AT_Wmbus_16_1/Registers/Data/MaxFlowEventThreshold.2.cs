/*
 * Holds a flow threshold and a measurement counter; ToString prints both with Polish labels.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class MaxFlowEventThreshold
	{
		public byte MeasurementCounter;

		public decimal FlowThresholdDv;

		public override string ToString()
		{
			return string.Format("próg przepływu dv: {0} licznik: {1}", FlowThresholdDv, MeasurementCounter);
		}
	}
}
