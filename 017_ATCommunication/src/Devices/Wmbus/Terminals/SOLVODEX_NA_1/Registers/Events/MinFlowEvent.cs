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
    /// Flow minimum event.
    /// </summary>
    public class MinFlowEvent : WmbusRegisterEventWatermeterDependent<EventData4>
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // This is 10 data bytes. ReverseFlowEvent and WaterLeakageEvent derive from this class
            // and also declare 10, since they share EventData4.
            get { return 10; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 68. Subclasses override this number but keep the decoding and mapping
            // below.
            get { return 68; }
        }

        /// <summary>
        /// Sets data to the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            // firstOccurence to timestamp start w notifications.
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            // lastOccurence to timestamp end w notifications.
            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // This mapping is inherited unchanged by ReverseFlowEvent and WaterLeakageEvent, so
            // edits here change what those events report too.
            @event.Volume = Value.Volume;
            @event.CheckVolume = true;

            @event.Count = Value.Count;
            @event.CheckCount = true;
        }

        /// <summary>
        /// Creates the register value.
        /// </summary>
        protected override EventData4 CreateValue()
        {
            // Decimal places follow the meter's pulse type for litres per hour, so two meters with
            // different pulse types decode the same bytes with different precision.
            var watermeter = WatermeterValue;
            var volumeDecimalPlaces = watermeter.PulseType.GetDecimalPlaces(Units.LperH);
          
            // EventData4 takes a single unit, litres per hour, and no averaging duration.
            return new EventData4((WaterMeterPulseTypes)watermeter.PulseType, Units.LperH, volumeDecimalPlaces);
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            // WaterLeakageEvent overrides only this type, and ReverseFlowEvent overrides it along
            // with CreateValue.
            get { return Types.FlowMin; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MinFlowEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        /// <param name="watermeter">Watermeter provider.</param>
        internal MinFlowEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider, Watermeter watermeter) 
            : base(deviceEvents, deviceDateTimeProvider, watermeter)
        {
        }
    }
}
