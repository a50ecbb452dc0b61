/*
 * Single-bit event codes for a 16-bit event word; bits 0x0001, 0x0020 to 0x0080, 0x0200, 0x2000
 * and 0x8000 are unnamed.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	internal enum EventCodes : ushort
	{
		Event1 = 0x0002,
		Event2 = 0x0004,
		Event3 = 0x0008,
		Event4 = 0x0010,
		ProcessorReset = 0x0100,
		LowBatteryVoltage = 0x0400,
		WorkingTimeExceedBatteryLife = 0x0800,
		BatteryPowerOverflow = 0x1000,
		DeviceConfigurationChange = 0x4000
	}
}
