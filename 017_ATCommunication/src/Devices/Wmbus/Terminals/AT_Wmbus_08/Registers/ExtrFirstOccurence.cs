/*
 * Copies the decoded first-occurrence timestamp of ResetExtr events into that alarm's
 * FirstOccurenceStartDate, looked up through the provider's configuration, and flags the date for
 * checking.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class ExtrFirstOccurence : RegisterReadonlyDateTime
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal ExtrFirstOccurence(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");

			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 25; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// A missing date ends the call early, so a register that was never decoded neither
			// creates nor changes the alarm.
			if (Value == null)
				return;

			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ResetExtr));
			alarm.FirstOccurenceStartDate = Value.DateAndTime;
			alarm.CheckFirstOccurenceStartDate = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
