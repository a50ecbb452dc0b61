/*
 * Working-time-exceeds-battery-life event register. Its six bytes decode into EventData2 and
 * become an alarm when details are requested. It maps the same two fields as the
 * battery-power-overflow register: the first occurrence date and the duration, each with its Check
 * flag set. An unset device clock adds an expected-data alarm first.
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
	/// 	Provides final object for working time exceed battery life event register.
	/// </summary>
	/// <requirements>
    ///     <requirement requirement="AT-FContext-Register-Ev-11">shall</requirement>
    ///     <requirement requirement="AT-FContext-Register-Ev-15">shall</requirement>
    /// </requirements>
	public class WorkingTimeExceedBatteryLifeEvent : RegisterTEvent<EventData2>
	{
        /// <summary>
        /// Configuration provider for this alarm type; null is rejected at construction.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        protected override EventData2 CreateValue()
	    {
	        return new EventData2();
	    }

        internal WorkingTimeExceedBatteryLifeEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Six bytes, the same as the other EventData2 register; the setter ignores
			// assignments.
			get { return 6; }
            set { }
		}

		public override byte Number
		{
            get { return 0x8B; }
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
            // Expected-data alarm is raised on an unset device clock even when Value is null.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

	        // Return before Value's members are read.
	        if (Value == null)
	        {
	            return;
	        }

	        // Only FirstOccurence and Duration are copied; EventData2 supplies no end date or
	        // count here.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.WorkingTimeExceedBatteryLife));
	        alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
	        alarm.CheckFirstOccurenceStartDate = true;
	        alarm.Duration = Value.Duration;
	        alarm.CheckDuration = true;
	    }

        #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
