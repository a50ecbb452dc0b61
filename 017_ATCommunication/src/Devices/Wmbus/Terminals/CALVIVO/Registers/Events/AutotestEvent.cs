/*
 * Turns the autotest record at register Number 77 (Length 10) into details on a shared Event of
 * type AutotestDone. CreateValue gives the base class an empty AutotestEventData to hold the
 * register's value. SetEventDetails copies only the first and last occurrence dates and raises
 * their two Check flags. It sets no count or duration here.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class AutotestEvent: WmbusRegisterEvent<AutotestEventData>
    {
        protected override AutotestEventData CreateValue()
        {
            return new AutotestEventData();
        }

        internal AutotestEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 10; } }
        public override byte Number { get { return 77; } }

        internal override void SetEventDetails(AT.Events.Event @event)
        {
            // A null value ends the call before any event field is written, so neither date nor
            // its Check flag changes.
            if (Value == null) return;

            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;
        }

        protected override Types? EventType { get { return Types.AutotestDone; } }
    }
}
