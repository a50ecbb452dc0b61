/*
 * Fits water-leakage event register 0x87 onto WaterLeakageEventBase. The volume unit and decimal
 * places are fixed when the register is built. The pulse type comes from the watermeter register's
 * decoded value on each read, so the watermeter must have a value before conversion. The base
 * handles the EventData4 encoding and decoding, and Encoded or Decoded is raised afterwards.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Events
{
    public class WaterLeakageEvent : WaterLeakageEventBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumeUnit;

        public override Units VolumeUnit => _volumeUnit;

        /// <summary>
        /// While the watermeter register is empty, this throws AtValueFromRegisterIsNeededException
        /// with that register's number.
        /// </summary>
        Data.Watermeter WatermeterValue
        {
            get
            {
                if (_watermeter.ValueObject == null)
                {
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                }

                return _watermeter.Value;
            }
        }


        public override IRegister[] IsDependentOn => new IRegister[] { _watermeter };

        /// <summary>
        /// A numeric cast between the two pulse-type enums; it fails via WatermeterValue when the
        /// watermeter has no value.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        public override bool Decode(byte[] data, bool isRead)
        {
         bool result=   base.Decode(data, isRead);
         // Listeners are told after every base decode that returns, including one that returns
         // false.
         Decoded?.Invoke(this, EventArgs.Empty);
         return result;
        }

        public override bool Encode(EventData4 value)
        {
            bool result = base.Encode(value);
            Encoded?.Invoke(this, EventArgs.Empty);
            return result;
        }

        /// <summary>
        /// Rejects a null watermeter only after the base constructor has finished, then adds it to
        /// the dependency resolver.
        /// </summary>
        internal WaterLeakageEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, sbyte volumeDecimalPlaces) : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }

            _watermeter = watermeter;
            _volumeUnit = volumeUnit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number => 0x87;
    }
}
