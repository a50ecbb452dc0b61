/*
 * Read-only date register 0x1D that sets the start date of the first occurrence of the
 * leak-suspicion alarm.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class WdrFirstOccurence : RegisterReadonlyDateTime
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal WdrFirstOccurence(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			_deviceEvents = deviceEvents;
		}

		public override byte Number
		{
			get { return 0x1D; }
		}

		internal override bool HasAlarmDetails
		{
			get { return true; }
		}

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// With no decoded value the alarm is left alone.
			if (Value == null)
				return;

			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.LeakSuspicion));

			// An empty device value leaves DateAndTime null, and that null date is still copied
			// and marked for checking.
			alarm.FirstOccurenceStartDate = Value.DateAndTime;
			alarm.CheckFirstOccurenceStartDate = true;
		}

		public override bool IsEvent
		{
			get { return true; }
		}
	}
}
