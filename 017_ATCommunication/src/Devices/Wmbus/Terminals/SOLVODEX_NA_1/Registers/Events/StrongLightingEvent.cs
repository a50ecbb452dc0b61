using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Strong UV light event.
    /// </summary>
    public class StrongLightingEvent : WmbusRegisterEvent<EventData1>
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // 10 data bytes decoded as EventData1, the same layout as NoFlowEvent.
            get { return 10; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 65.
            get { return 65; }
        }

        /// <summary>
        /// Sets data to the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            // This fills dates, duration and count from EventData1, the same fields NoFlowEvent
            // fills.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // The duration is taken as decoded, with no unit conversion here.
            @event.Duration = Value.Duration;
            @event.CheckDuration = true;

            @event.Count = Value.Count;
            @event.CheckCount = true;
        }

        /// <summary>
        /// Creates the register value.
        /// </summary>
        protected override EventData1 CreateValue()
        {
            // EventData1 needs no meter data, so the constructor takes no Watermeter.
            return new EventData1();
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            get { return Types.Magnetic; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StrongLightingEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        internal StrongLightingEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }
    }
}
