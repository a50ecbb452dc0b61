/*
 * Holds byte power levels plus decimal voltage levels before and after transmission and a voltage
 * correction, all settable only inside this assembly.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public class VoltageAndAdjustment
	{
		public byte PowerLevelOfRadiation { get; internal set; }

		public byte LevelOfReflectedPower { get; internal set; }

		public decimal LevelOfVoltageBeforeTransmission { get; internal set; }

		public decimal LevelOfVoltageAfterTransmission { get; internal set; }

		public decimal VoltageCorrection { get; internal set; }
	}
}
