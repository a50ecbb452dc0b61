/*
 * Maps maximum-flow event register 0x85 onto MaxFlowEventBase. The volume and flow units are fixed
 * per instance, and both decimal places go to the base constructor. The pulse type and averaging
 * period come from the watermeter register's decoded value each time the base reads them. The base
 * decodes or encodes EventData6 values, after which the matching event is raised for listeners.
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
    internal class MaxFlowEvent : MaxFlowEventBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumeUnit;
        private readonly Units _flowUnit;

        public override Units VolumeUnit => _volumeUnit;

        public override Units MaxFlowUnit => _flowUnit;

        /// <summary>
        /// Fails with AtValueFromRegisterIsNeededException naming the watermeter register while it
        /// has no value, so this event can only be converted after the watermeter has been read or
        /// set.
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
        /// Casts between the data and Enums pulse types by numeric value.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;
        /// <summary>
        /// With the supported watermeter settings, the averaging period is 100.
        /// </summary>
        protected override int AverageDurationPeriod => WatermeterValue.AveragingDurationValue;

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        public override bool Decode(byte[] data, bool isRead)
        {
           bool result= base.Decode(data, isRead);
           // Raised even when the base returns false, but not when the base throws.
           Decoded?.Invoke(this, EventArgs.Empty);
           return result;
        }

        public override bool Encode(EventData6 value)
        {
            bool result = base.Encode(value);
            Encoded?.Invoke(this, EventArgs.Empty);
            return result;
        }

        /// <summary>
        /// The base constructor runs before the null check, so a null watermeter is rejected only
        /// after the base part has been built. The watermeter is then added to a resolver bound to
        /// this register.
        /// </summary>
        internal MaxFlowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, Units flowUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces) 
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces, flowDecimalPlaces)
        {

            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }

            _watermeter = watermeter;
            _volumeUnit = volumeUnit;
            _flowUnit = flowUnit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number => 0x85;
    }
}
