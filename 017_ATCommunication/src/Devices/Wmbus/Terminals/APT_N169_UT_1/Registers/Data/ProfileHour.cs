/*
 * Byte choice between two profile hours: 00:00 at 0 and 23:59 at 1.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public enum ProfileHour : byte
	{
		_00_00 = 0x00,
		_23_59 = 0x01,
	}
}
