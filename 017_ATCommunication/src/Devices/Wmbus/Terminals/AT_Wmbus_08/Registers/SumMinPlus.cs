/*
 * Read-only three-byte register 58 that turns a raw pulse count into a decimal by multiplying it
 * by the pulse weight, then feeds that value into an alarm entry. Decoding is the only direction,
 * since encoding throws. SetAlarmDetails reads Value, so it carries meaningful data only after a
 * decode.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class SumMinPlus : Register<decimal>
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        /// <summary>
        /// Chains to the event-provider constructor first, so a null provider is rejected before
        /// the weight is stored. A weight of zero or below then throws.
        /// </summary>
        internal SumMinPlus(decimal pulseWeight, IEventTypeConfigurationProvider deviceEvents)
            : this(deviceEvents)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        /// <summary>
        /// Leaves PulseWeight at its default of zero, so decoded values are zero unless PulseWeight
        /// is set or overridden.
        /// </summary>
        internal SumMinPlus(IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }
            _deviceEvents = deviceEvents;
        }

        public virtual decimal PulseWeight { get; protected set; }

        public override byte Length
        {
            get
            {
                return 3;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 58;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override decimal OnDecode(byte[] data)
        {
            // Example: a raw value of 1000 with pulse weight 0.01 decodes to 10.
            var rawValue = BitConverterExtension.ToInt32(data, 0, 3, true);
            return rawValue*PulseWeight;
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        internal override bool HasAlarmDetails { get { return true; } }


        internal override void SetAlarmDetails(EventsCollection collection)
        {
            var counteKey = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.Z2));
            counteKey.Volume = Value;
            counteKey.CheckVolume = true;
        }

        public override bool IsEvent { get { return true; } }
    }
}
