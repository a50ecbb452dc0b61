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
    /// Flow maximum event.
    /// </summary>
    public class MaxFlowEvent : WmbusRegisterEventWatermeterDependent<EventData6>
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // The register carries 11 data bytes, one more than the EventData4-based flow events.
            // It must match what EventData6 decodes.
            get { return 11; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 69 sits between minimum flow (68) and reverse flow (70).
            get { return 69; }
        }

        /// <summary>
        /// Sets data to the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            // Each value copied onto the event is paired with its Check flag set to true. Dropping
            // a flag leaves the value set but unflagged.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // Volume and count come from EventData6, which is built in CreateValue with the
            // meter's units.
            @event.Volume = Value.Volume;
            @event.CheckVolume = true;

            @event.Count = Value.Count;
            @event.CheckCount = true;
        }

        /// <summary>
        /// Creates the register value.
        /// </summary>
        protected override EventData6 CreateValue()
        {
            // WatermeterValue is read once, so the decimal places, pulse type and averaging
            // duration all come from the same meter state.
            var watermeter = WatermeterValue;
            var volumeDecimalPlaces = watermeter.PulseType.GetDecimalPlaces(Units.LperH);
            var volumeRounding = watermeter.PulseType.GetDecimalPlaces(Units.LperH);

            // Unlike EventData4, EventData6 also takes the averaging duration and a second unit,
            // cubic metres per hour, next to litres per hour.
            return new EventData6((WaterMeterPulseTypes)watermeter.PulseType, watermeter.AveragingDurationValue, Units.LperH, Units.M3perH, volumeDecimalPlaces, volumeRounding);
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            get { return Types.FlowMax; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxFlowEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        /// <param name="watermeter">Watermeter provider.</param>
        internal MaxFlowEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider, Watermeter watermeter)
            : base(deviceEvents, deviceDateTimeProvider, watermeter)
        {
        }
    }
}
