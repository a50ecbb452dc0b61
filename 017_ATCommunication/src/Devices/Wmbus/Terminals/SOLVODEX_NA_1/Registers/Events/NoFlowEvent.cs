using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Lack of any flow in set number of days event.
    /// </summary>
    public class NoFlowEvent : WmbusRegisterEvent<EventData1>
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // This is 10 data bytes, the same length StrongLightingEvent declares for EventData1.
            get { return 10; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 67.
            get { return 67; }
        }

        /// <summary>
        /// Sets data to the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            // With no decoded value the event is returned untouched. No date, duration or count is
            // set, and no Check flag is raised.
            if (Value == null)
            {
                return; // null check
            }

            // firstOccurence to timestamp start w notifications.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            // lastOccurence to timestamp end w notifications.
            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // This event carries a duration instead of a volume, because it describes time without
            // flow.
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
            // EventData1 needs no meter data, so this class takes no Watermeter and does not
            // derive from the watermeter-dependent base.
            return new EventData1();
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            get { return Types.NoFlow; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoFlowEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        internal NoFlowEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }
    }
}
