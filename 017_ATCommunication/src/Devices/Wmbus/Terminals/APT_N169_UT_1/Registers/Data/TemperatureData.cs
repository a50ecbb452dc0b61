namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public class TemperatureData
	{
		public decimal Temperature { get; internal set; }

		public decimal TemperatureCorrection { get; internal set; }

		
	}
}
