/*
 * Binds event register 0x58, with an 11-byte payload, to the ProcessorReset decoder and maps it to
 * the CpuReset event type. GetParameters returns an empty array. SetEventDetails copies the first
 * and last occurrence dates and the total reset count, taken from EeReset.AllResets, onto the
 * event.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using Types = AT.Models.Events.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class ProcessorResetEvent : WmbusRegisterEvent<ProcessorReset>
    {
        protected override Types? EventType
        {
            get { return Types.CpuReset; }
        }        

		protected override ProcessorReset CreateValue()
        {
            return new ProcessorReset();
        }

        internal ProcessorResetEvent(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
			: base(deviceEvents, deviceDateTimeProvider)
        { }

        public override byte Length
        {
            get
            {
                // Eleven bytes match ProcessorReset.Decode, which reads up to index 10.
                return 11;
            }
        }

        public override byte Number
        {
            get
            {
                return 0x58;
            }
        }

        /// <summary>
        /// Returns a new empty array on every call, so this register contributes no parameters.
        /// </summary>
        public override AT.Models.Parameters.ParameterBase[] GetParameters()
        {
            return new List<AT.Models.Parameters.ParameterBase>().ToArray();
        }

        internal override void SetEventDetails(Event @event)
        {
            @event.FirstOccurenceStartDate = Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;
            @event.LastOccurenceEndDate = Value.LastOccurence.Date;
            @event.CheckLastOccurenceEndDate = true;
            // Only the total count is reported. The per-source nibble counters and the program
            // position stay in Value and never reach the event.
            @event.Count = Value.EeReset.AllResets;
            @event.CheckCount = true;

        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }
    }
}
