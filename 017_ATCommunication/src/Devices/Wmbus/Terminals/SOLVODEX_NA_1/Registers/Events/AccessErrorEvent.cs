using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Represents the access error event.
    /// </summary>
    public class AccessErrorEvent : WmbusRegisterEvent<EventData5>
    {
        protected override EventData5 CreateValue()
        {
            return new EventData5();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessErrorEvent" /> class.
        /// </summary>
        /// <param name="deviceEvents">The device events.</param>
        /// <param name="deviceDateTimeProvider">The device date time provider.</param>
        /// <exception cref="System.ArgumentNullException">deviceEvents</exception>
        internal AccessErrorEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public override byte Length
        {
            // Seven bytes of event data; this record carries first and last occurrence and count.
            get { return 0x07; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x4E; }
        }

        /// <summary>
        /// Sets the event details.
        /// </summary>
        /// <param name="event">The event.</param>
        internal override void SetEventDetails(Event @event)
        {
            // With no decoded value, the event is left untouched and no Check flag is set.
            if (Value == null)
            {
                return;
            }

            // Each field is copied together with its Check flag, so only the fields this event
            // type supplies are marked as set.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // Count is converted to int for the event record.
            @event.Count = (int)Value.Count;
            @event.CheckCount = true;
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        protected override Types? EventType
        {
            get { return Types.AccessError; }
        }
    }
}
