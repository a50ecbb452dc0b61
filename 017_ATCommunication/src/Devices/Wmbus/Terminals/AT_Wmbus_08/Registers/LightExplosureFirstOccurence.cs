/*
 * Sets the LightExposure alarm's FirstOccurenceStartDate from the decoded timestamp and flags the
 * date for checking. The alarm is found or created in the EventsCollection through the provider's
 * configuration.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class LightExplosureFirstOccurence : RegisterReadonlyDateTime
	{
		internal readonly IEventTypeConfigurationProvider DeviceEvents;

		internal LightExplosureFirstOccurence(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");

			DeviceEvents = deviceEvents;
		}

		public override byte Number { get { return 34; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// With no decoded date, the method returns before GetOrCreateAlarm is called.
			if (Value == null)
				return;

			var alarm = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(Types.LightExposure));
			alarm.FirstOccurenceStartDate = Value.DateAndTime;
			alarm.CheckFirstOccurenceStartDate = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
