/*
 * Turns the strong-lighting record at register Number 65 (Length 10) into details on a shared
 * Event of type StrongLighting. The base class holds an EventData1 built by CreateValue.
 * SetEventDetails copies the first and last occurrence dates, the duration and the count. After
 * each assignment it sets the matching Check flag to true.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class StrongLightingEvent : WmbusRegisterEvent<EventData1>
    {
        protected override EventData1 CreateValue()
        {
            return new EventData1();
        }

        internal StrongLightingEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 10; } }
        public override byte Number { get { return 65; } }

        internal override void SetEventDetails(AT.Events.Event @event)
        {
            // Value is used here without first testing it for null.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            @event.Duration = Value.Duration;
            @event.CheckDuration = true;

            // The count is cast explicitly to int to fit Event.Count.
            @event.Count = (int)Value.Count;
            @event.CheckCount = true;
        }

        protected override Types? EventType { get { return Types.StrongLighting; } }
    }
}
