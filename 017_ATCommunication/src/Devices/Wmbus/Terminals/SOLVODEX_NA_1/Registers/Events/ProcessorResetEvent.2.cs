/*
 * Turns the processor-reset record at register Number 72 (Length 11) into details on a shared
 * Event of type Reset. Its value is a ProcessorResetEventData from CreateValue. SetEventDetails
 * copies the first and last occurrence dates. It takes the count from the AllResets member of the
 * value's EeReset part, not from a plain Count field. GetParameters is overridden to return an
 * empty array.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class ProcessorResetEvent : WmbusRegisterEvent<ProcessorResetEventData>
    {
        protected override ProcessorResetEventData CreateValue()
        {
            return new ProcessorResetEventData();
        }

        internal ProcessorResetEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 11; } }
        public override byte Number { get { return 72; } }

        public override AT.Models.Parameters.ParameterBase[] GetParameters()
        {
            // The array is empty, so callers get no parameters from this register even when a
            // value is held.
            return new AT.Models.Parameters.ParameterBase[]{ };
        }


        internal override void SetEventDetails(AT.Events.Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // The event count comes from the nested EeReset.AllResets total, cast to int, and its
            // Check flag is then raised.
            @event.Count = (int)Value.EeReset.AllResets;
            @event.CheckCount = true;
        }


        protected override Types? EventType { get { return Types.Reset; } }
    }
}
