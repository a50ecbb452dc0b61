using System;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.Events;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Event registry, a read-only list of 31-byte event records in the layout of EventDetails.
    /// Records whose code has its own details class are decoded into that class.
    /// </summary>
    public class EventRegistry : Register<EventDetails[]>
    {
        /// <summary>
        /// Bytes per event. Since Length is a byte, at most 8 events fit (8 × 31 = 248).
        /// </summary>
        private const byte EventLength = 31;

        private const byte MaxLength = 8 * EventLength;

        /// <summary>
        /// Starts at the maximum so the first read accepts a full registry, as InterfaceReadoutsBase
        /// does. Each decode then sets it to the records received.
        /// </summary>
        private byte _length = MaxLength;

        #region Overrides

        public override byte Number => RegisterCodes.EventRegistry;

        public override bool IsReadOnly => true;

        public override byte Length
        {
            get { return _length; }
            set { }
        }

        protected override EventDetails[] OnDecode(byte[] data)
        {
            // Trailing bytes short of a full event are dropped.
            var events = new EventDetails[data.Length / EventLength];
            for (int i = 0; i < events.Length; i++)
                events[i] = CreateEvent(data.GetSubArray(i * EventLength, EventLength));

            // For example, 3 events give 93.
            _length = (byte)(events.Length * EventLength);
            return events;
        }

        protected override byte[] OnEncode(EventDetails[] value)
        {
            throw new NotSupportedException();
        }

        #endregion Overrides

        /// <summary>
        /// The event code sits at bytes 1 and 2 of the record, as EventDetails reads it.
        /// </summary>
        private static EventDetails CreateEvent(byte[] record)
        {
            switch (record.ToUInt16(1, false))
            {
                case EventCodes.MeasurementWithoutChange: return new NoFlowEvent(record);
                case EventCodes.MinFlow: return new MinFlowEvent(record);
                case EventCodes.MaxFlow: return new MaxFlowEvent(record);
                case EventCodes.ReverseFlow: return new ReverseFlowEvent(record);
                case EventCodes.Leakage: return new LeakageEvent(record);
                case EventCodes.LowBatteryState: return new LowBatteryStateEvent(record);
                case EventCodes.BatteryExpenditure: return new BatteryExpenditureStateEvent(record);
                case EventCodes.LocalSettingsChange: return new LocalSettingsChangedEvent(record);
                default: return new EventDetails(record);
            }
        }
    }
}
