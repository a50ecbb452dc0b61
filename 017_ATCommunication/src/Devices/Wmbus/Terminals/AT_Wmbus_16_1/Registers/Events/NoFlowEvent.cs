/*
 * No-flow event register. Its ten bytes decode into EventData1, which is turned into a no-flow
 * alarm when details are requested. First and last occurrence dates, duration and count are all
 * copied with their Check flags set. It is the same mapping as the device-removed, magnetic field
 * and strong lighting registers. An unset device clock adds an expected-data alarm first.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for no flow event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-7">shall</requirement>
    /// <requirement requirement="AT-FContext-Register-Ev-15">shall</requirement>
	public class NoFlowEvent : RegisterTEvent<EventData1>
	{
        /// <summary>
        /// Provider for the no-flow alarm configuration; non-null by construction.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        protected override EventData1 CreateValue()
	    {
	        return new EventData1();
	    }

        internal NoFlowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
            : base(deviceDateTimeProvider)
	    {
	        if (deviceEvents == null)
	        {
	            throw new ArgumentNullException("deviceEvents");
	        }
	        _deviceEvents = deviceEvents;
	    }

		#region AT.Communication.Registers.Register implemntation.
		
		public override byte Length
		{
			// Ten bytes; the setter discards any assignment.
			get { return 10; }
            set { }
		}

		public override byte Number
		{
            get { return 0x83; }
		}

        public override bool IsEvent
        {
            get { return true; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Expected-data alarm is raised on an unset device clock whether or not a value was
            // decoded.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

	        // Return before Value's members are dereferenced.
	        if (Value == null)
	        {
	            return;
	        }

            // Full EventData1 mapping onto the alarm resolved for NoFlow.
            var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.NoFlow));
            alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            alarm.CheckFirstOccurenceStartDate = true;
            alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
            alarm.CheckLastOccurenceEndDate = true;
            alarm.Duration = Value.Duration;
            alarm.CheckDuration = true;
            alarm.Count = Value.Count;
            alarm.CheckCount = true;
        }

		#endregion
	}
}
