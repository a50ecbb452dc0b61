/*
 * Access-error event register. Its seven bytes decode into EventData5, and when alarm details are
 * requested the value becomes an alarm in an EventsCollection. The base RegisterTEvent supplies
 * Value and the device clock. This class fixes length and number and maps first occurrence, last
 * occurrence and count onto the alarm, setting the matching Check flag after each.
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
	/// 	Provides final object for access error event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-8">shall</requirement>
	public class AccessErrorEvent : RegisterTEvent<EventData5>
	{
	    /// <summary>
	    /// Used to look up the access-error alarm configuration; the constructor rejects null so
	    /// SetAlarmDetails needs no check.
	    /// </summary>
	    private readonly IEventTypeConfigurationProvider _deviceEvents;

	    protected override EventData5 CreateValue()
	    {
	        return new EventData5();
	    }

	    internal AccessErrorEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Fixed at seven bytes; the empty setter means assignments to Length have no effect.
			get { return 7; }
            set { }
		}

		public override byte Number
		{
            get { return 0x8E; }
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
            // With no device date and time an expected-data alarm is requested first; execution
            // continues so the event's own alarm can still be filled.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

	        // Without a decoded value no access-error alarm is made, though the expected-data
	        // alarm above may already have been added.
	        if (Value == null)
	        {
                return;
	        }

	        // Only first and last occurrence dates and count are copied; EventData5 contributes no
	        // duration here.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.AccessError));
	        alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
	        alarm.CheckFirstOccurenceStartDate = true;
            alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
            alarm.CheckLastOccurenceEndDate = true;
	        alarm.Count = Value.Count;
	        alarm.CheckCount = true;
	    }

	    #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
