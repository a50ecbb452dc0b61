/*
 * Reads a read-only byte that counts ResetExtr events and copies it into that alarm's Count, found
 * through the provider's configuration. CheckCount is set so the count is considered.
 */
using System;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class ExtrAmount : RegisterByte
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal ExtrAmount(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 24; } }

		public override bool IsReadOnly { get { return true; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ResetExtr));
			// The byte value, from 0 to 255, is used directly as the count, with no scaling.
			alarm.Count = Value;
			alarm.CheckCount = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
