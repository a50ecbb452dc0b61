/*
 * Two modes: 0x00 Wmbus, which is the default, and 0x01 WalkBy.
 */
namespace AT.Communication.Devices.Wmbus.Converters.CerisDongle
{
	public enum DeviceMode
	{
		Wmbus = 0x00,
		WalkBy = 0x01
	}
}
