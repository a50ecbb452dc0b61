/*
 * Read-only register 41 reports a volume that counts toward a leakage alarm. It decodes a 3-byte
 * pulse counter and multiplies it by the pulse weight. When alarm details are collected, it writes
 * that volume into the Leakage alarm and marks the volume as one to check. Encoding is not
 * supported.
 */
using System;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>
    /// Rejestr strat plus
    /// </summary>
    public class LossSumPlus : Register<decimal>
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        /// <summary>
        /// Throws ArgumentNullException for missing events before it checks the pulse weight. A
        /// weight of zero or less is stored and then rejected with an exception.
        /// </summary>
        internal LossSumPlus(decimal pulseWeight, IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null) throw new ArgumentNullException("deviceEvents");
            _deviceEvents = deviceEvents;
            
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
        }

        #region Overrides of RegisterBase

        /// <summary>
        /// Długość danych rejestru
        /// </summary>
        public override byte Length
        {
            get { return 3; }
            // Assignments are ignored, so the length is always 3.
            set { }
        }

        /// <summary>
        /// Numer rejestru
        /// </summary>
        public override byte Number
        {
            get { return 41; }
        }

        /// <summary>
        /// Czy tylko do odczytu
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        public virtual decimal PulseWeight { get; protected set; }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }

        protected override decimal OnDecode(byte[] data)
        {
            // The first byte is least significant. Example: {0x10, 0x00, 0x01} gives 65536 + 16 =
            // 65552 pulses, and with a weight of 0.001 that is 65.552.
            return (decimal) ((data[2] << 8 | data[1]) << 8 | data[0])*PulseWeight;
        }

        /// <summary>
        /// Dotyczy zdarzeń
        /// </summary>
        public override bool IsEvent
        {
            get { return true; }
        }

        /// <summary>
        /// Czy ma szczegóły alarmu
        /// </summary>
        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        /// <summary>
        /// Ustawia szczegóły alarmu
        /// </summary>
        /// <param name="collection"></param>
        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Reuses an existing Leakage alarm in the collection or creates one, then copies this
            // register's decoded volume into it.
            var e = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.Leakage));
            e.Volume = Value;
            e.CheckVolume = true;
        }

        #endregion
    }
}
