using System;

using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Events
{
    /// <summary>
    /// Processor restart event.
    /// </summary>
    public class ProcessorResetEvent : WmbusRegisterEvent<ProcessorResetEventData>
    {
        /// <summary>
        /// Gets length of the data.
        /// </summary>
        public override byte Length
        {
            // 11 bytes is 3 + 3 for the two timestamps, 4 for the reset counters and 1 for the
            // program position, as ProcessorResetEventData.Decode reads them.
            get { return 11; }
        }

        /// <summary>
        /// Gets the register value ID.
        /// </summary>
        public override byte Number
        {
            // Register 72.
            get { return 72; }
        }

        /// <summary>
        /// Gets parameters activated by the write procedure.
        /// </summary>
        /// <returns>Array of parameter base.</returns>
        public override ParameterBase[] GetParameters()
        {
            // An empty array means writing this register activates no parameters.
            return new ParameterBase[] { };
        }

        /// <summary>
        /// Sets data to the event.
        /// </summary>
        internal override void SetEventDetails(Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;

            // The count is the total-resets byte (0..255), not a sum of the per-cause counters.
            // Each per-cause counter is a 4-bit nibble capped at 15.
            @event.Count = Value.EeReset.AllResets;
            @event.CheckCount = true;
        }

        /// <summary>
        /// Creates the register value.
        /// </summary>
        protected override ProcessorResetEventData CreateValue()
        {
            // EeReset is created inside ProcessorResetEventData, so Value.EeReset exists even
            // before decoding.
            return new ProcessorResetEventData();
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        protected override Types? EventType
        {
            get { return Types.Reboot; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessorResetEvent"/> class.
        /// </summary>
        /// <param name="deviceEvents">Event provider of the device.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        internal ProcessorResetEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {
        }
    }
}
