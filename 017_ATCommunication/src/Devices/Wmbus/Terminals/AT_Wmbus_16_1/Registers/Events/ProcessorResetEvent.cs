/*
 * Processor-reset event register. Its eleven bytes decode into ProcessorResetEventData, which is
 * mapped onto a processor-reset alarm when details are requested. First and last occurrence dates
 * are copied and checked. The count comes from the nested EeReset.AllResets, and its Check flag is
 * set to false rather than true. An unset device clock adds an expected-data alarm first.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for processor reset event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-12">shall</requirement>
	/// <requirement requirement="AT-FContext-Register-Ev-15">shall</requirement>
	public class ProcessorResetEvent : RegisterTEvent<ProcessorResetEventData>
	{
	    /// <summary>
	    /// Configuration source for the processor-reset alarm; the constructor rejects null.
	    /// </summary>
	    private readonly IEventTypeConfigurationProvider _deviceEvents;

	    /// <summary>
		/// 	Provides a instance of <see cref="RegisterT{TValue}.Value"/> type.
		/// </summary>
		/// <returns>New instance of <see cref="RegisterT{TValue}.Value"/> type.</returns>
		protected override ProcessorResetEventData CreateValue()
	    {
	        return new ProcessorResetEventData();
	    }

	    internal ProcessorResetEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents)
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
			// Eleven bytes, the same as the instruction-executed register; the setter is ignored.
			get { return 11; }
            set { }
		}

		public override byte Number
		{
            get { return 0x88; }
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
            // Raises the expected-data alarm when the device date and time is unset, before the
            // value is inspected.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }

	        // Nothing decoded, so no processor-reset alarm.
	        if (Value == null)
	        {
	            return;
	        }

	        // Occurrence dates are copied with checking enabled, as in the other event registers.
	        var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ProcessorReset));
	        alarm.FirstOccurenceStartDate = Value.FirstOccurence.Date;
	        alarm.CheckFirstOccurenceStartDate = true;
	        alarm.LastOccurenceEndDate = Value.LastOccurence.Date;
	        alarm.CheckLastOccurenceEndDate = true;
            // Count is read from the nested reset data rather than a top-level Count, so
            // Value.EeReset is dereferenced here as well as Value.
            alarm.Count = Value.EeReset.AllResets;
            // Unlike every other event register here, the count is stored with its Check flag
            // turned off.
            alarm.CheckCount = false;
	    }

        #endregion #region AT.Communication.Registers.Register implemntation.
	}
}
