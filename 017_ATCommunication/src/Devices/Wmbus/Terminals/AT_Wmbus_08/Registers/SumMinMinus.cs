/*
 * Decodes a read-only three-byte pulse count into a volume by multiplying it by the pulse weight.
 * When alarm details are gathered, that volume goes into the alarm entry for the MinFlow event
 * type, the same type SumMinPlus uses. Encoding throws NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class SumMinMinus : Register<Decimal>
    {
        #region Fields

        private readonly IEventTypeConfigurationProvider _deviceEvents;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Only the internal constructor sets this; the protected constructor leaves it 0, so
        /// decoded values are 0 unless a derived type sets it.
        /// </summary>
        public virtual Decimal PulseWeight { get; protected set; }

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
                return 59;// 45, 46, 58, 59
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Sets neither the provider nor the pulse weight, and only derived types can call it.
        /// </summary>
        protected SumMinMinus()
        {
        }

        internal SumMinMinus(Decimal pulseWeight, IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            // The provider is checked first, and PulseWeight is assigned before its own check,
            // which still aborts construction for zero or less.
            _deviceEvents = deviceEvents;
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        #endregion Constructors

        #region Methods

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        protected override Decimal OnDecode(Byte[] data)
        {
            // Reads three bytes from offset 0 as an integer; with a pulse weight of 0.5, a count
            // of 200 decodes to 100.
            var value = data.ToInt32(0, 3, true);
            return value * PulseWeight;
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Volume and CheckVolume are set together on the MinFlow entry.
            var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.MinFlow));
            alarm.Volume = Value;
            alarm.CheckVolume = true;
        }
        #endregion Methods
        #region IEvent 
        public override bool IsEvent { get { return true; } } 
        #endregion
    }
}
