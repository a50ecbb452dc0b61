/*
 * Defines register 6 as a writable event-code register; unlike DeviceActualEvents, it adds no
 * parameters and no alarm handling.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Models.Events;
using AT.Events;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceStoredEvents : RegisterEvents
	{
		public override byte Number { get { return 6; } }

		public override bool IsReadOnly { get { return false; } }
	}
}
