using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Battery life exceeds event.
    /// </summary>
    public class WorkingTimeExceedBatteryLifeEvent : WmbusRegisterEvent<EventData2>
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // 6 data bytes, the shortest of these registers, decoded as EventData2.
            get { return 6; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 75.
            get { return 75; }
        }

        /// <summary>
        /// Sets data to the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            // Only the first occurrence and a duration are reported. No last date or count is set,
            // and their Check flags stay untouched.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.Duration = Value.Duration;
            @event.CheckDuration = true;
        }

        /// <summary>
        /// Creates the register value.
        /// </summary>
        protected override EventData2 CreateValue()
        {
            // EventData2 needs no meter data, so the constructor takes no Watermeter.
            return new EventData2();
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            // Reported under the weak-battery type.
            get { return Types.WeakBattery; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingTimeExceedBatteryLifeEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        internal WorkingTimeExceedBatteryLifeEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }
    }
}
