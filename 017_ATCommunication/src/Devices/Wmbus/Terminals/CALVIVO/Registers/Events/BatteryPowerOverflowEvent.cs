/*
 * Turns the battery-overflow record at register Number 76 (Length 6) into details on a shared
 * Event of type BatteryOverflow. The base class holds an EventData2 made by CreateValue.
 * SetEventDetails copies the first occurrence date and the duration, each followed by its Check
 * flag. No last occurrence date or count is set.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class BatteryPowerOverflowEvent: WmbusRegisterEvent<EventData2>
    {
        protected override EventData2 CreateValue()
        {
            return new EventData2();
        }

        internal BatteryPowerOverflowEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 6; } }
        public override byte Number { get { return 76; } }

        internal override void SetEventDetails(AT.Events.Event @event)
        {
            // When no value is present the event keeps its earlier fields and flags untouched.
            if (Value == null) return;

            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;


            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        protected override Types? EventType { get { return Types.BatteryOverflow; } }
    }
}
