/*
 * Decodes a read-only three-byte pulse count into a volume by multiplying it by the pulse weight.
 * When alarm details are gathered, that volume goes into the alarm entry for the MinFlow event
 * type, the same type SumMinMinus uses. The register is reported as an event.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    /// <summary>
    /// Ilo?? zliczonych impuls?w dodatnich. Tylko do odczytu
    /// </summary>
    public class SumMinPlus : Register<Decimal>
    {
        #region Fields

        /// <summary>
        /// Used only in SetAlarmDetails to look up the MinFlow alarm configuration; the
        /// single-argument constructor rejects null.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        #endregion Fields

        #region Properties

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
                return 58; // 45, 46, 58, 59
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
        /// Chains to the single-argument constructor first, so a null provider is rejected before
        /// the weight is checked; a weight of zero or less then aborts construction.
        /// </summary>
        internal SumMinPlus(Decimal pulseWeight, IEventTypeConfigurationProvider deviceEvents) : this(deviceEvents)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        /// <summary>
        /// Leaves PulseWeight at 0, so every decode yields 0 unless a derived type sets the weight.
        /// </summary>
        internal SumMinPlus(IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            _deviceEvents = deviceEvents;
        }

        #endregion Constructors

        #region Methods

        protected override Decimal OnDecode(Byte[] data)
        {
            // Reads three bytes from offset 0 as an integer; with a pulse weight of 0.01, a count
            // of 1500 decodes to 15.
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
