/*
 * Combinable battery condition flags, one bit each, from 0x01 to 0x10.
 */
using  System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums
{
	[Flags]
	public enum BatteryStates : byte
	{
		Charging = 0x01,
		Discharging = 0x02,
		Overheat = 0x04,
		Undervoltage = 0x08,
		Overvoltage = 0x10,
	}
}
