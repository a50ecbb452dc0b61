/*
 * Exposes a read-write 16-bit RaField for retransmitter header data.
 */
namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header
{
	public interface IRetransmitterData
	{
		ushort RaField { get; set; }
	}
}
