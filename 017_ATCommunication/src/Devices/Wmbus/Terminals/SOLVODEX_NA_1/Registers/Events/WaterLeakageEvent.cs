using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Water leakage event.
    /// </summary>
    public class WaterLeakageEvent : MinFlowEvent
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // 10 data bytes. Decoding, CreateValue and SetEventDetails all come from MinFlowEvent.
            get { return 10; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 71.
            get { return 71; }
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            // Only the type differs from MinFlowEvent. Leak reports therefore carry EventData4
            // volume and count, with both dates.
            get { return Types.WaterLeak; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WaterLeakageEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        /// <param name="watermeter">Watermeter provider.</param>
        internal WaterLeakageEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider, Watermeter watermeter)
            : base(deviceEvents, deviceDateTimeProvider, watermeter)
        {
        }
    }
}
