/*
 * Copies the decoded first-occurrence timestamp of detector errors onto the DetectorsError alarm,
 * taken from the EventsCollection through the provider's event configuration. It then sets the
 * flag asking for that start date to be checked.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class Det123FirstOcurence : RegisterReadonlyDateTime
	{
		internal readonly IEventTypeConfigurationProvider DeviceEvents;

		internal Det123FirstOcurence(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");

			DeviceEvents = deviceEvents;
		}

		public override byte Number { get { return 38; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// A register with no decoded date returns here, before GetOrCreateAlarm is called.
			if (Value == null)
				return;

			var alarm = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(Types.DetectorsError));
			alarm.FirstOccurenceStartDate = Value.DateAndTime;
			alarm.CheckFirstOccurenceStartDate = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
