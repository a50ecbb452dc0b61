/*
 * Sets the start date of the first device removal on the DeviceRemoved alarm, which is fetched or
 * created in the EventsCollection through the provider's configuration. It then raises the flag
 * asking for that date to be checked.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DeviceRemoveFirstOcurence : RegisterReadonlyDateTime
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal DeviceRemoveFirstOcurence(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");

			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 36; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// Without a decoded date, the method returns before any alarm lookup.
			if (Value == null)
				return;

			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.DeviceRemoved));
			alarm.FirstOccurenceStartDate = Value.DateAndTime;
			alarm.CheckFirstOccurenceStartDate = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
