/*
 * Combinable bit flags; for example, Transmission | Log is 0x05.
 */
using  System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
	[Flags]
	public enum EventConfigTypes : byte
	{
		Transmission = 0x01,
		Sms = 0x02,
		Log = 0x04,
	}
}
