/*
 * Instruction-executed event register of eleven bytes decoded into EventData9. It reports
 * HasAlarmDetails, but its SetAlarmDetails only raises the expected-data alarm when the device
 * clock is unset. It never creates an alarm of its own, so it takes no event type configuration
 * provider.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Events
{
	/// <summary>
	/// 	Provides final object for instruction executed event register.
	/// </summary>
	/// <requirement requirement="AT-FContext-Register-Ev-9">shall</requirement>
	public class InstructionExecutedEvent : RegisterTEvent<EventData9>
	{
	    protected override EventData9 CreateValue()
	    {
	        return new EventData9(); 
	    }

        /// <summary>
        /// Public, unlike the other event register constructors, and needs only the date-time
        /// provider.
        /// </summary>
        public InstructionExecutedEvent(IDateTimeProvider deviceDateTimeProvider)
            : base(deviceDateTimeProvider)
	    {
	    }

	    #region AT.Communication.Registers.Register implemntation.
		
		public override byte Length
		{
			get { return 11; }
            set { }
		}

		public override byte Number
		{
            get { return 0x8F; }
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
            // This is the method's only effect; Value is not read.
            if (!DeviceDateTimeProvider.DateAndTime.HasValue)
            {
                collection.GetOrCreateAlarm(Types.ExpectedData);
            }
	    }

        #endregion
	}
}
