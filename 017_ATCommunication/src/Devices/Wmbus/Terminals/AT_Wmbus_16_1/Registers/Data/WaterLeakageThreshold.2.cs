/*
 * Holds a flow threshold and a counter that stores the measurement time in tens.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class WaterLeakageThreshold
	{
		public decimal FlowThresholdDt;

		public byte MeasurementCounter;

		/// <summary>
		/// The setter truncates: 95 stores counter 9 and reads back as 90.
		/// </summary>
		public ushort MeasurementTime { get { return (ushort)(MeasurementCounter * 10); } set { MeasurementCounter = (byte)(value / 10); } }

		public override string ToString()
		{
			return string.Format("próg rozruchu przepływu dt: {0} czas pomiaru: {1}", FlowThresholdDt, MeasurementTime);
		}
	}
}
