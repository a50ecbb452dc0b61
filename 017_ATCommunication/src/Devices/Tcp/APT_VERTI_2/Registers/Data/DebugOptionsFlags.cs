/*
 * Combinable bit flags; for example, LoggerEnable | PrintDisable is 0x000C.
 */
using  System;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers.Data
{
	[Flags]
	public enum DebugOptionsFlags
	{
		AtcPrintDisable = 0x0001,
		RegisterAccessPrintDisable = 0x0002,
		LoggerEnable = 0x0004,
		PrintDisable = 0x0008,
	}
}
