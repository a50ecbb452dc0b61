/*
 * Turns the low-battery record at register Number 74 (Length 9) into details on a shared Event of
 * type LowBattery. The base class holds an EventData3 created by CreateValue. SetEventDetails
 * copies the first and last occurrence dates and the duration, and sets each matching Check flag
 * to true. It sets no count.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class LowBatteryVoltageEvent : WmbusRegisterEvent<EventData3>
    {
        protected override EventData3 CreateValue()
        {
            return new EventData3();
        }

        internal LowBatteryVoltageEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 9; } }
        public override byte Number { get { return 74; } }

        internal override void SetEventDetails(AT.Events.Event @event)
        {
            // Value is dereferenced here with no prior null test.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        protected override Types? EventType { get { return Types.LowBattery; } }
    }
}
