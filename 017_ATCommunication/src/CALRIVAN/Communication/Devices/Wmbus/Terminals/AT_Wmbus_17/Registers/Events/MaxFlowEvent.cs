/*
 * Adapts the shared max-flow event register base to this terminal. The base is fed the pulse type
 * and averaging duration from a watermeter register, plus volume and flow units fixed at
 * construction. Both watermeter-derived properties go through WatermeterValue. The watermeter
 * register must therefore hold a value before either is read, or an
 * AtValueFromRegisterIsNeededException naming that register is thrown. Decode and Encode leave the
 * work to the base and then raise Decoded or Encoded for subscribers.
 */
using System;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Enums;
using CALRIVAN.Events;
using CALRIVAN.Models.Parameters;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Events
{
    class MaxFlowEvent : MaxFlowEventBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        /// <summary>
        /// The register this one depends on; set once in the constructor and never null afterwards.
        /// </summary>
        private readonly Watermeter _watermeter;
        /// <summary>
        /// Both units are readonly and come from the constructor, so they cannot change for the
        /// life of the register.
        /// </summary>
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
        /// A null ValueObject means the watermeter register has not been given a value yet. The
        /// exception carries that register's Number so the caller knows which register to read
        /// first.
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

        /// <inheritdoc/>
        public override IRegister[] IsDependentOn
        {
            // Builds a new array on each call, holding just the watermeter register.
            get { return new IRegister[] { _watermeter }; }
        }

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        /// <inheritdoc/>
        protected override int AverageDurationPeriod
        {
            get
            {
                // Reading this throws the same exception as PulseType while the watermeter
                // register is still empty.
                return WatermeterValue.AveragingDurationValue; 
            }
        }

        // ReSharper disable MemberHidesStaticFromOuterClass
        public override byte Number
        {
            get
            {
                return 0x85;
            }
        }
        // ReSharper restore MemberHidesStaticFromOuterClass

        /// <inheritdoc/>
        public event EventHandler Encoded;

        /// <inheritdoc/>
        public event EventHandler Decoded;

        /// <inheritdoc />
        public override bool Decode(byte[] data, bool isRead)
        {
            // The event fires after the base returns, whether the result is true or false; if the
            // base throws, no event is raised.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(Models.Events.EventData6 value)
        {
            // Same order as Decode: base encoding first, then the notification.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        internal MaxFlowEvent(Models.IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, Units flowUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces, flowDecimalPlaces)
        {
            // Checked before any field is set, so the resolver below is never built around a null
            // dependency.
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;

            _volumeUnit = volumeUnit;
            _flowUnit = flowUnit;

            // Created only after _watermeter is assigned, because it is handed both this instance
            // and the watermeter register.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }
    }
}
