/*
 * Binds event register 0x5B, with a 6-byte payload, to the shared EventData2 decoder and maps it
 * to the BatteryEndOfLifeTime event type. SetEventDetails copies the first occurrence date and the
 * duration onto the event. No last occurrence date is set.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Parameters;
using AT.Models.Events;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class WorkingTimeExceedBatteryLifeEvent : WmbusRegisterEvent<EventData2>
    {
        protected override EventData2 CreateValue()
        {
            return new EventData2();
        }

        internal WorkingTimeExceedBatteryLifeEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
			: base(deviceEvents, deviceDateTimeProvider)
        {}

        public override byte Length
        {
            get
            {
                return 6;
            }
        }

        public override byte Number
        {
            get
            {
                return 0x5B;
            }
        }

        /// <summary>
        /// Both copied values get their Check flags set. Value must be decoded first, because its
        /// stamp and duration are read directly.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;
            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        protected override Types? EventType
        {
            get { return Types.BatteryEndOfLifeTime; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }
    }
}
