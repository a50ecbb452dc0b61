using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Represents battery power overflow event.
    /// </summary>
    public class BatteryPowerOverflowEvent : WmbusRegisterEvent<EventData2>
    {
        protected override EventData2 CreateValue()
        {
            return new EventData2();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BatteryPowerOverflowEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">The device events.</param>
        /// <param name="deviceDateTimeProvider">The device date time provider.</param>
        /// <exception cref="System.ArgumentNullException">deviceEvents</exception>
        internal BatteryPowerOverflowEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public override byte Length
        {
            // Six bytes of event data; only first occurrence and duration are copied.
            get { return 0x06; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x4C; }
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

            // There is no last occurrence or count for this type, so those Check flags stay as
            // they are.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        protected override Types? EventType
        {
            get { return Types.BatteryPowerOverflow; }
        }
    }
}
