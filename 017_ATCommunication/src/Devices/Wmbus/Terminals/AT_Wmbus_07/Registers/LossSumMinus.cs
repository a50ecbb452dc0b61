/*
 * Read-only register 0x2A that turns a three-byte pulse count into a volume using the pulse
 * weight. It reports that volume on the AlarmStateOmission alarm; writing is not offered.
 */
using System;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Zapis sumy „Utrata zasilania” przy zmianie licznika liczącego impulsy (wartość ujemna).</summary>    
    public class LossSumMinus : Register<decimal>
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        /// <param name="deviceEvents">Device alarms collection.</param>
        internal LossSumMinus(IEventTypeConfigurationProvider deviceEvents)
        {
            // Both constructors end here, so a missing provider fails before any weight is
            // checked.
            if(deviceEvents == null)
                throw new ArgumentNullException(nameof(deviceEvents));
            _deviceEvents = deviceEvents;
        }

        /// <param name="pulseWeight">Pulse weight.</param>
        /// <param name="deviceEvents">Device alarms collection.</param>
        internal LossSumMinus(decimal pulseWeight, IEventTypeConfigurationProvider deviceEvents) : this(deviceEvents)
        {
            // The weight is stored before the check, but a non-positive weight still aborts
            // construction. The provider-only constructor leaves the weight at 0, so every decode
            // then yields 0.
            PulseWeight = pulseWeight;
            if(pulseWeight <= 0)
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
        }
        #region Overrides of Register<decimal>

        /// <summary>Długość wartości rejestru.</summary>
        public override byte Length
        {
            get { return 3; }
            set { } // ReSharper disable once RedundantJumpStatement    
        }

        public override byte Number => 0x2A;

        ///<summary>True jeżeli interfejs rejestru jest tylko do odczytu; w przeciwnym przypadku False.</summary>
        public override bool IsReadOnly => true;

        public virtual decimal PulseWeight { get; protected set; }

        protected override decimal OnDecode(byte[] data)
        {
            // Bytes are little-endian with data[0] lowest: {0x01, 0x02, 0x00} is 0x000201 = 513
            // pulses, multiplied by the weight.
            return (((data[2] << 8) | data[1]) << 8 | data[0]) * PulseWeight;
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        #endregion
        #region Events

        public override bool IsEvent => true;


        internal override bool HasAlarmDetails => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // GetOrCreateAlarm shares this alarm with LossFirstOccurence, which adds the start
            // date.
            var ev = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(AT.Models.Events.Types.AlarmStateOmission));
            ev.Volume = Value;
            ev.CheckVolume = true;
        }

        #endregion
    }
}
