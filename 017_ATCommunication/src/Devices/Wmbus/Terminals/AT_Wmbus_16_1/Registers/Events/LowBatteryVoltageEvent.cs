/*
 * Low-battery-voltage event register. Its nine bytes decode into EventData3, which is mapped onto
 * a low-battery-voltage alarm when details are requested. First and last occurrence dates and
 * duration are copied, each followed by enabling its Check flag. No count is transferred. An unset
 * device clock adds an expected-data alarm before the value is examined.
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
	/// 	Provides final object for low battery voltage event register.
	/// </summary>
	/// <requirements>
    ///     <requirement requirement="AT-FContext-Register-Ev-2">shall</requirement>
    ///     <requirement requirement="AT-FContext-Register-Ev-14">shall</requirement>
    /// </requirements>
	public class LowBatteryVoltageEvent : RegisterTEvent<EventData3>
	{
        /// <summary>
        /// Supplies the alarm configuration; the constructor throws on null.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        protected override EventData3 CreateValue()
	    {
	        return new EventData3();
	    }

        internal LowBatteryVoltageEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Nine bytes; the empty setter leaves Length fixed.
			get { return 9; }
            set { }
		}

		public override byte Number
		{
            get { return 0x8A; }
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
            // Runs before the Value check so the expected-data alarm is raised even when nothing
            // was decoded.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

	        // Without a value there is nothing to map.
	        if (Value == null)
	        {
                return;
	        }

	        // Fetches the alarm via the LowBatteryVoltage configuration and copies three fields;
	        // EventData3 provides no count here.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.LowBatteryVoltage));
	        alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
	        alarm.CheckFirstOccurenceStartDate = true;
            alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
            alarm.CheckLastOccurenceEndDate = true;
	        alarm.Duration = Value.Duration;
	        alarm.CheckDuration = true;
	    }

	    #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
