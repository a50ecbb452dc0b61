/*
 * Six-byte event register number 75 for the working-time-exceeds-battery-life alarm. It decodes
 * into EventData2 and copies the first-occurrence date and the duration to the alarm.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class WorkingTimeExceedBatteryLifeEvent : WmbusRegisterEvent<EventData2>
    {


        protected override EventData2 CreateValue()
        {
            return new EventData2();
        }

        internal WorkingTimeExceedBatteryLifeEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {

        }

        public override byte Length
        {
            get { return 6; }
        }

        public override byte Number
        {
            get { return 75; }
        }


        /// <summary>
        /// This runs only after the base has confirmed that Value is not null. Each copied field is
        /// paired with its Check flag set to true.
        /// </summary>
        internal override void SetEventDetails(AT.Events.Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;
            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        protected override Types? EventType
        {
            get { return Types.WorkingTimeExceedBatteryLife; }
        }
    }
}
