/*
 * Base for event records decoded from raw bytes together with the device's current date.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
	public abstract class EventDataBase
	{
		internal abstract void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider);
	}
}
