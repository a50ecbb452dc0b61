/*
 * Turns the access-error record held at register Number 78 (Length 7) into details on a shared
 * Event. The constructor passes the event-type configuration provider and the device date provider
 * to the base class. CreateValue supplies a fresh EventData5 as the register's value.
 * SetEventDetails later copies that value's first and last occurrence dates and its count onto the
 * event, and sets the Check flag that pairs with each copied field.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class AccessErrorEvent : WmbusRegisterEvent<EventData5>
    {
        protected override EventData5 CreateValue()
        {
            return new EventData5();
        }

        internal AccessErrorEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 7; } }
        public override byte Number { get { return 78; } }

        internal override void SetEventDetails(AT.Events.Event @event)
        {
            // With no value present the method returns at once, leaving every field and Check flag
            // on the event as it was.
            if (Value == null) return;

            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // Count goes through an explicit int cast because Event.Count is assigned as an int.
            @event.Count = (int)Value.Count;
            @event.CheckCount = true;
        }

        protected override Types? EventType { get { return Types.DeviceAccessError; } }
    }
}
