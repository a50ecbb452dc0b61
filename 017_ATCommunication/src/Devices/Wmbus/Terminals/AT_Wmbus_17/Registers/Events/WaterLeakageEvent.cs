/*
 * Event register 135 records water leakage and mirrors the reverse-flow event. A required
 * watermeter register supplies the pulse type through WatermeterValue. It is the only entry in
 * IsDependentOn and is added to the dependency resolver. The volume unit and decimal places come
 * from the constructor. Until the watermeter register has a value, PulseType throws
 * AtValueFromRegisterIsNeededException. Encode and Decode call the base class and then raise
 * Encoded or Decoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events
{
    public class WaterLeakageEvent : WaterLeakageEventBase, IDependentRegister
    {
        /// <summary>
        /// Set once in the constructor and not derived from the watermeter.
        /// </summary>
        public override AT.Models.Parameters.Units VolumeUnit { get { return _volumeUnit; } }

        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly AT.Models.Parameters.Units _volumeUnit;

        /// <summary>
        /// A null ValueObject means the watermeter register has no value yet, so the exception
        /// carries that register's number.
        /// </summary>
        private AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data.Watermeter WatermeterValue
        {
            get 
            {
                if (_watermeter.ValueObject == null)
                {
                    throw new AT.Communication.Exceptions.AtValueFromRegisterIsNeededException(_watermeter.Number);
                }
                return _watermeter.Value;
            }
        }
        public override IRegister[] IsDependentOn { get { return new IRegister[] { _watermeter }; } }

        /// <summary>
        /// Casts by numeric value between the register's pulse-type enum and the shared one.
        /// </summary>
        protected override AT.Enums.WaterMeterPulseTypes PulseType
        {
            get { return (AT.Enums.WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded fires after the base decode even when it returns false, so handlers cannot tell
        /// success from the event alone.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            bool result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Encoded fires after the base encode even when it returns false.
        /// </summary>
        public override bool Encode(AT.Communication.Devices.Wmbus.Terminals.Models.Events.EventData4 value)
        {
            bool result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The volume decimal places go to the base class. The watermeter null check follows the
        /// base constructor, and the resolver is set up last.
        /// </summary>
        internal WaterLeakageEvent(AT.Communication.Devices.Wmbus.Terminals.Models.IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
        {
            if (watermeter == null) { throw new ArgumentNullException("watermeter"); }

            _watermeter = watermeter;
            _volumeUnit = volumeUnit;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get { return 135; }
        }
    }
}
