/*
 * Stop bit settings 0x00 to 0x03, with OnePointFive last at 0x03.
 */
namespace AT.Communication.Devices.Wmbus.Converters
{
	public enum StopBits
	{
		None = 0x00,
		One = 0x01,
		Two = 0x02,
		OnePointFive = 0x03,
	}
}
