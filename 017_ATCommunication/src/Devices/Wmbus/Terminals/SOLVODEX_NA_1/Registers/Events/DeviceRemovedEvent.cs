using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Represents the device removed event.
    /// </summary>
    public class DeviceRemovedEvent : WmbusRegisterEvent<EventData1>
    {
        protected override EventData1 CreateValue()
        {
            return new EventData1();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRemovedEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">The device events.</param>
        /// <param name="deviceDateTimeProvider">The device date time provider.</param>
        /// <exception cref="System.ArgumentNullException">deviceEvents</exception>
        internal DeviceRemovedEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public override byte Length
        {
            // Ten bytes of event data carrying first and last occurrence, duration and count.
            get { return 0x0A; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x42; }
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

            // All four fields are copied, each with its Check flag.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            @event.Duration = Value.Duration;
            @event.CheckDuration = true;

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
            get { return Types.DeviceRemove; }
        }
    }
}
