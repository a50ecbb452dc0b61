/*
 * Event codes as 16-bit values; only 0x0100 is named.
 */
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums
{
	public enum Events : ushort
	{
		Event = 0x0100
	}
}
