using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Represents the autotest event.
    /// </summary>
    public class AutotestEvent : WmbusRegisterEvent<AutotestEventData>
    {
        protected override AutotestEventData CreateValue()
        {
            return new AutotestEventData();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AutotestEvent" /> class.
        /// </summary>
        /// <param name="deviceEvents">The device events.</param>
        /// <param name="deviceDateTimeProvider">The device date time provider.</param>
        /// <exception cref="System.ArgumentNullException">deviceEvents</exception>
        internal AutotestEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public override byte Length
        {
            // Ten bytes of event data; only first and last occurrence are copied.
            get { return 0x0A; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x4D; }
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

            // This event type supplies neither count nor duration, so those Check flags are not
            // set.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;
        }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        protected override Types? EventType
        {
            get { return Types.Autotest; }
        }
    }
}
