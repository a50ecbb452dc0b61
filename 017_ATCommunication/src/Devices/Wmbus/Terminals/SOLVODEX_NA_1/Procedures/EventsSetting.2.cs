/*
 * Codes 0x00 to 0x02 choosing what event data to delete, if any.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures
{
	public enum EventsSetting
	{
		None = 0x00,
		DeleteEventFlagsAndDetails = 0x01,
		DeleteEventFlags = 0x02,
	}
}
