/*
 * Defines register 13 as a writable event-code register and relies on the base event handling for
 * everything beyond its number.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Models.Events;
using AT.Events;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class EventsToSendMask : RegisterEvents
	{
		public override byte Number { get { return 13; } }

		public override bool IsReadOnly { get { return false; } }
	}
}
