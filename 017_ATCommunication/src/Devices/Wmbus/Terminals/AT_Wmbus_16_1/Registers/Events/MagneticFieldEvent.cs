/*
 * Magnetic-field event register. Its ten bytes decode into EventData1, and when details are
 * requested they become a magnetic-field alarm. First and last occurrence dates, duration and
 * count are all copied, each with its Check flag set. The mapping is the same as the
 * device-removed, no flow and strong lighting registers; only the register number and alarm type
 * differ.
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
	/// 	Provides final object for magnetic field event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-3">shall</requirement>
    /// <requirement requirement="AT-FContext-Register-Ev-15">shall</requirement>
	public class MagneticFieldEvent : RegisterTEvent<EventData1>
	{
        /// <summary>
        /// Required event type configuration source; null is rejected in the constructor.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        protected override EventData1 CreateValue()
	    {
	        return new EventData1();
	    }

        internal MagneticFieldEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Ten bytes, matching the other EventData1 registers; assignments are ignored.
			get { return 10; }
            set { }
		}

		public override byte Number
		{
            get { return 0x80; }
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
            // An unset device clock adds an expected-data alarm independently of the value below.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

	        // No value means the magnetic-field alarm is not created.
	        if (Value == null)
	        {
	            return;
	        }

	        // All four EventData1 fields are transferred to the alarm found through the
	        // MagneticField configuration.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.MagneticField));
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
