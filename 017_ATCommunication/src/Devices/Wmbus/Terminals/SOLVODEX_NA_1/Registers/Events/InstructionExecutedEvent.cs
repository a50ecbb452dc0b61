using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Represents the instruction executed event.
    /// </summary>
    public class InstructionExecutedEvent : WmbusRegisterEvent<InstructionExecutedEventData>
    {
        protected override InstructionExecutedEventData CreateValue()
        {
            return new InstructionExecutedEventData();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="InstructionExecutedEvent" /> class.
        /// </summary>
        /// <param name="deviceEvents">The device events.</param>
        /// <param name="deviceDateTimeProvider">The device date time provider.</param>
        /// <exception cref="System.ArgumentNullException">deviceEvents</exception>
        internal InstructionExecutedEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public override byte Length
        {
            // Twelve bytes of event data; none of it is copied into an Event.
            get { return 0x0C; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x4F; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this instance can be reset.
        /// </summary>
        ///  <value><c>true</c> if this instance can be reset; otherwise, <c>false</c>.</value>
        public override bool CanBeReset
        {
            // This register overrides reset to false, while the other event registers leave it to
            // the base class.
            get { return false; }
        }

        /// <summary>
        /// Sets the event details.
        /// </summary>
        /// <param name="event">The event.</param>
        internal override void SetEventDetails(Event @event)
        {
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        protected override Types? EventType
        {
            // Null: this register maps to no event type.
            get { return null; }
        }
    }
}
