/*
 * Wraps the maximum-flow event register, number 0x85, for the AT_Wmbus_17 terminal. Volume and
 * flow units come from the constructor, while pulse type and averaging duration are read live from
 * a separate Watermeter register. That watermeter register must hold a value before PulseType or
 * AverageDurationPeriod is read, or AtValueFromRegisterIsNeededException names it as the register
 * to read first. Decode and Encode hand the work to the base class, then raise Decoded or Encoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Events;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events
{
    internal class MaxFlowEvent : MaxFlowEventBase, IDependentRegister
    {
        /// <summary>
        /// Created in the constructor with this register as owner and the watermeter register added
        /// to it.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumeUnit;
        private readonly Units _flowUnit;

        public override Units VolumeUnit
        {
            get { return _volumeUnit; }
        }

        public override Units MaxFlowUnit
        {
            get { return _flowUnit; }
        }

        /// <summary>
        /// Returns the watermeter's decoded settings. If its ValueObject is null, it throws
        /// AtValueFromRegisterIsNeededException carrying the watermeter's own register number, so
        /// the caller knows which register lacks a value.
        /// </summary>
        private Data.Watermeter WatermeterValue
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

        /// <summary>
        /// Builds a new one-element array on every call; the watermeter is the only register
        /// listed.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// Casts the watermeter's raw pulse type to WaterMeterPulseTypes, so it throws whenever
        /// WatermeterValue does.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded fires after the base decode returns, whether the result is true or false. If the
        /// base throws, no event fires and the exception propagates.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Same order as Decode: the base encode result is kept, Encoded fires, then the result is
        /// returned.
        /// </summary>
        public override bool Encode(EventData6 value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The base constructor gets the decimal places and runs before the null check below. A
        /// null watermeter still throws before any field here is set.
        /// </summary>
        internal MaxFlowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit,
            Units flowUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces) :
            base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces, flowDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _volumeUnit = volumeUnit;
            _flowUnit = flowUnit;
            
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);        
        }

        public override byte Number
        {
            get { return 0x85; }
        }

    }
}
