/*
 * Holds the instruction-executed register, Number 79 and Length 12, whose value is an
 * InstructionExecutedEventData made by CreateValue. Unlike the other event registers here, it
 * returns a null EventType and reports CanBeReset as false. Its SetEventDetails body is empty, so
 * it writes nothing to an Event.
 */
using AT.Models;
using AT.Models.Events;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Records;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    public class InstructionExecutedEvent : WmbusRegisterEvent<InstructionExecutedEventData>
    {
        protected override InstructionExecutedEventData CreateValue()
        {
            return new InstructionExecutedEventData();
        }

        internal InstructionExecutedEvent(AT.Events.IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        public override byte Length { get { return 12; } }
        public override byte Number { get { return 79; } }

        /// <summary>
        /// This register reports that it cannot be reset.
        /// </summary>
        public override bool CanBeReset { get { return false; } }


        internal override void SetEventDetails(AT.Events.Event @event)
        {           
        }

        /// <summary>
        /// Null is the EventType given for this register, instead of a value from Types.
        /// </summary>
        protected override Types? EventType { get { return null; } }
    }
}
