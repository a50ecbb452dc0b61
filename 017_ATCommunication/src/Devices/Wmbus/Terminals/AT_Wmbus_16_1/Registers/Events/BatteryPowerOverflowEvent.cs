/*
 * Battery-power-overflow event register. Its six bytes decode into EventData2, which is turned
 * into an alarm when details are requested. Unlike the occurrence-range events, only a first
 * occurrence and a duration are mapped. The alarm therefore gets a start date and duration but no
 * end date or count. Each copied field is paired with its Check flag set to true.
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
	/// 	Provides final object for battery power overflow event register.
	/// </summary>
	/// <requirements>
    ///     <requirement requirement="AT-FContext-Register-Ev-5">shall</requirement>
    ///     <requirement requirement="AT-FContext-Register-Ev-15">shall</requirement>
    /// </requirements>
	public class BatteryPowerOverflowEvent : RegisterTEvent<EventData2>
	{
        /// <summary>
        /// Source of the event type configuration for this alarm; the constructor rejects null.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        protected override EventData2 CreateValue()
	    {
	        return new EventData2();
	    }

        internal BatteryPowerOverflowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Six bytes, shared with the working-time register that also uses EventData2;
			// assignments through the setter are ignored.
			get { return 6; }
            set { }
		}

		public override byte Number
		{
            get { return 0x8C; }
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
            // A missing device date and time raises the expected-data alarm regardless of whether
            // this register has a value.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

            // Returning here avoids reading members of a null Value below.
            if (Value == null)
            {
                return;
            }

	        // Looks up the alarm through the battery-power-overflow configuration, then transfers
	        // FirstOccurence and Duration only.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.BatteryPowerOverflow));
	        alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
	        alarm.CheckFirstOccurenceStartDate = true;
	        alarm.Duration = Value.Duration;
	        alarm.CheckDuration = true;
	    }

        #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
