using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

using Event = AT.Events.Event;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Tip error event.
    /// </summary>
    public class TipErrorEvent : WmbusRegisterEvent<EventData7>
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // 9 data bytes decoded as EventData7, shorter than the EventData1 and EventData4
            // registers.
            get { return 9; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 73.
            get { return 73; }
        }

        /// <summary>
        /// Sets data to the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            // Only the first and last occurrence dates are read from EventData7.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            @event.CheckCount = true;
        }

        /// <summary>
        /// Creates the register value.
        /// </summary>
        protected override EventData7 CreateValue()
        {
            // EventData7 is built without meter data, so this class takes no Watermeter.
            return new EventData7();
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            // The register maps to the reed-switch strong magnetic type.
            get { return Types.ReedSwitchStrongMagnetic; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipErrorEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        internal TipErrorEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }
    }
}
