using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Represents low battery voltage event.
    /// </summary>
    public class LowBatteryVoltageEvent : WmbusRegisterEvent<EventData3>
    {
        protected override EventData3 CreateValue()
        {
            return new EventData3();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LowBatteryVoltageEvent" /> class.
        /// </summary>
        /// <param name="deviceEvents">The device events.</param>
        /// <param name="deviceDateTimeProvider">The device date time provider.</param>
        /// <exception cref="System.ArgumentNullException">deviceEvents</exception>
        internal LowBatteryVoltageEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public override byte Length
        {
            // Nine bytes of event data carrying first and last occurrence and duration.
            get { return 0x09; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x4A; }
        }

        /// <summary>
        /// Sets the event details.
        /// </summary>
        /// <param name="event">The event.</param>
        internal override void SetEventDetails(Event @event)
        {
            // There is no null check here, so Value must be set; a null Value throws
            // NullReferenceException.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // This type supplies no count, so CheckCount is not set.
            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        protected override Types? EventType
        {
            get { return Types.LowBatteryVoltage; }
        }
    }
}
