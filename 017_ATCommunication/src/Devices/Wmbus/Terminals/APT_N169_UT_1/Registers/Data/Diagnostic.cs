/*
 * Holds the terminal's diagnostic readings. The radiated and reflected power levels are bytes.
 * Voltage levels before and after transmission, in their plain and corrected forms, the voltage
 * correction, the temperature and its correction are decimals. The setters are internal, so only
 * code in this assembly fills them.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public class Diagnostic
	{
		public byte PowerLevelOfRadiation { get; internal set; }

		public byte LevelOfReflectedPower { get; internal set; }

		public decimal VoltageCorrection { get; internal set; }

		public decimal LevelOfVoltageBeforeTransmission { get; internal set; }

		public decimal VoltageBeforeTransmission { get; internal set; }

		public decimal CorrectedVoltageBeforeTransmission { get; internal set; }

		public decimal LevelOfVoltageAfterTransmission { get; internal set; }

		public decimal VoltageAfterTransmission { get; internal set; }

		public decimal CorrectedVoltageAfterTransmission { get; internal set; }

		public decimal Temperature { get; internal set; }

		public decimal TemperatureCorrection { get; internal set; }
	}
}
