/*
 * Decodes a read-only three-byte pulse count and scales it by the pulse weight. When alarm details
 * are gathered, the resulting volume is copied into the ReverseVolumeSum alarm entry. Encoding
 * throws NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ReverseVolumeSum : Register<Decimal>
    {
        #region Fields

        /// <summary>
        /// Used only in SetAlarmDetails to look up the ReverseVolumeSum alarm configuration.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        #endregion Fields

        #region Properties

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
                return 0x27; //39
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }


        public virtual Decimal PulseWeight { get; protected set; }

        /// <summary>
        /// Hides the base Value behind a getter only, so assigning Value through this type does not
        /// compile; code holding a base-type reference still reaches the base property.
        /// </summary>
        public new Decimal Value
        {
            get
            {
                return base.Value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The provider is checked before the weight. PulseWeight is assigned before its own check,
        /// but a weight of zero or less still aborts construction.
        /// </summary>
        internal ReverseVolumeSum(Decimal pulseWeight, IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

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
            // data[0] is the lowest byte. For example {0x10, 0x00, 0x00} gives 16, which with a
            // pulse weight of 0.01 decodes to 0.16; the largest count is 16777215.
            var value = (data[2] << 8 | data[1]) << 8 | data[0];
            return value * PulseWeight;
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ReverseVolumeSum));
            // Volume and CheckVolume are set together on the same entry.
            alarm.Volume = Value;
            alarm.CheckVolume = true;
        }

        #endregion Methods

        #region IEvent 
        public override bool IsEvent { get { return true; } } 
        #endregion
    }
}
