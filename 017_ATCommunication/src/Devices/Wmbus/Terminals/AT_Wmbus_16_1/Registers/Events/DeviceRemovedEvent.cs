/*
 * Device-removed event register. Its ten bytes decode into EventData1, which is turned into an
 * alarm whose first and last occurrence dates, duration and count are all copied and flagged for
 * checking. The magnetic field, no flow and strong lighting registers share this EventData1 shape
 * and full mapping. They differ only in register number and alarm type.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for device removed event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-1">shall</requirement>
	public class DeviceRemovedEvent : RegisterTEvent<EventData1>
	{
        /// <summary>
        /// Event type configuration source; non-null is enforced by the constructor.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        protected override EventData1 CreateValue()
	    {
	        return new EventData1();
	    }

        internal DeviceRemovedEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Ten bytes, the same as the other EventData1 registers; the setter discards
			// assignments.
			get { return 10; }
            set { }
		}

		public override byte Number
		{
            get { return 0x82; }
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
            // Expected-data alarm is raised when the device clock has no value, before and
            // independent of the null check on Value.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

            // No decoded value, so the device-removed alarm is left untouched.
            if (Value == null)
            {
                return;
            }

	        // All four EventData1 fields go onto the alarm found through the DeviceRemoved
	        // configuration, each followed by setting its Check flag.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.DeviceRemoved));
	        alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
	        alarm.CheckFirstOccurenceStartDate = true;
            alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
            alarm.CheckLastOccurenceEndDate = true;
	        alarm.Duration = Value.Duration;
	        alarm.CheckDuration = true;
	        alarm.Count = Value.Count;
	        alarm.CheckCount = true;
	    }

        #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
