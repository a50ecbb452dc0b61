/*
 * Error-tip event register whose nine bytes decode into EventData7. When alarm details are
 * requested it records only the first and last occurrence dates on an error-tip alarm. Duration
 * and count are not transferred. As in the other event registers, an unset device clock adds an
 * expected-data alarm first.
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
	/// 	Provides final object for error tip event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-10">shall</requirement>
	public class ErrorTipEvent : RegisterTEvent<EventData7>
	{
        /// <summary>
        /// Configuration provider for the error-tip alarm; null is rejected at construction.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        protected override EventData7 CreateValue()
	    {
	        return new EventData7();
	    }

        internal ErrorTipEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Nine bytes, the same length as the low-battery-voltage register; the setter ignores
			// assignments.
			get { return 9; }
            set { }
		}

		public override byte Number
		{
            get { return 0x89; }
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
            // An unset device date and time adds the expected-data alarm even when Value is null.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

	        // Stops before Value's members are read.
	        if (Value == null)
	        {
                return;
	        }

	        // Only the two occurrence dates are copied, each with its Check flag set.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ErrorTip));
	        alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
	        alarm.CheckFirstOccurenceStartDate = true;
            alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
            alarm.CheckLastOccurenceEndDate = true;
	    }

        #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
