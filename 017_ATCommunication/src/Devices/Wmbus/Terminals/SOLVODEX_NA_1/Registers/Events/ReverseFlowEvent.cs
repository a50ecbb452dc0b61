using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
using AT.Enums;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Flow reverse event.
    /// </summary>
    public class ReverseFlowEvent : MinFlowEvent
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // 10 bytes, as in MinFlowEvent, because the same EventData4 layout is decoded.
            get { return 10; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 70.
            get { return 70; }
        }

        /// <summary>
        /// Creates the register value.
        /// </summary>
        protected override EventData4 CreateValue()
        {
            // This builds the same EventData4 shape as MinFlowEvent: litres per hour, with decimal
            // places taken from the current meter's pulse type.
            var watermeter = WatermeterValue;
            var volumeDecimalPlaces = watermeter.PulseType.GetDecimalPlaces(Units.LperH);

            return new EventData4((WaterMeterPulseTypes)watermeter.PulseType, Units.LperH, volumeDecimalPlaces);
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            // This is the only place the reverse-flow type is set. SetEventDetails comes from
            // MinFlowEvent.
            get { return Types.FlowReverse; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReverseFlowEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        /// <param name="watermeter">Watermeter provider.</param>
        internal ReverseFlowEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider, Watermeter watermeter)
            : base(deviceEvents, deviceDateTimeProvider, watermeter)
        {
        }
    }
}
