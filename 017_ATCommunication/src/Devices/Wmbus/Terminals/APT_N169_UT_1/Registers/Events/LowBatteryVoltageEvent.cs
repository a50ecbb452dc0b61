/*
 * Binds event register 0x5A, with a 9-byte payload, to the shared EventData3 decoder and maps it
 * to the CriticalBatteryLevel event type. SetEventDetails copies the first occurrence date, the
 * last occurrence date and the duration from the decoded value onto the event. It marks each of
 * the three as checked.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Parameters;
using AT.Models.Events;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class LowBatteryVoltageEvent : WmbusRegisterEvent<EventData3>
    {
        protected override EventData3 CreateValue()
        {
            return new EventData3();
        }

        internal LowBatteryVoltageEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
			: base(deviceEvents, deviceDateTimeProvider)
        {}

        public override byte Length
        {
            get
            {
				return 9;
            }
        }

        public override byte Number
        {
            get
            {
                return 0x5A;
            }
        }

        /// <summary>
        /// Every copied value is paired with its Check flag set to true. Value has to be decoded
        /// before this runs, because its stamps and duration are read directly.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;
            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;
            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        protected override Types? EventType
        {
            get { return Types.CriticalBatteryLevel; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }
    }
}
