/*
 * Turns the tip-error record at register Number 73 (Length 9) into details on a shared Event of
 * type Tip. Its value is an EventData7 made by CreateValue and held by the base class.
 * SetEventDetails copies the first and last occurrence dates and sets their Check flags. It also
 * raises CheckCount.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class TipErrorEvent : WmbusRegisterEvent<EventData7>
    {
        protected override EventData7 CreateValue()
        {
            return new EventData7();
        }

        internal TipErrorEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 9; } }
        public override byte Number { get { return 73; } }

        internal override void SetEventDetails(AT.Events.Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // CheckCount is set true here, but no Count is assigned from the value.
            @event.CheckCount = true;
        }

        protected override Types? EventType { get { return Types.Tip; } }
    }
}
