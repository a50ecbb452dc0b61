/*
 * Min-flow event register for this terminal, built on the shared min-flow event base. It supplies
 * the volume unit given at construction and the pulse type from a watermeter register. Unlike the
 * max-flow event it overrides no averaging duration, so PulseType is its only read of the
 * watermeter value. That read throws AtValueFromRegisterIsNeededException until the watermeter
 * register has a value. Decode and Encode run the base logic first and then notify subscribers.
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
    public class MinFlowEvent : MinFlowEventBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        /// <summary>
        /// Required dependency; the constructor rejects null, so later code can use it without a
        /// check.
        /// </summary>
        private readonly Watermeter _watermeter;
        private readonly Units _volumeUnit;

        public override Units VolumeUnit
        {
            get { return _volumeUnit; }
        }

        /// <summary>
        /// Throws, naming the watermeter register's Number, when that register's ValueObject is
        /// still null.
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
            // Returns a new single-element array each time; changing it has no effect on this
            // register.
            get { return new IRegister[] { _watermeter }; }
        }

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                // The stored pulse type is cast directly to WaterMeterPulseTypes; no range check
                // is made here.
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        // ReSharper disable MemberHidesStaticFromOuterClass
        public override byte Number
        {
            get
            {
                return 0x84;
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
            // Decoded is raised only if the base call returns normally, and regardless of its
            // boolean result.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(Models.Events.EventData4 value)
        {
            // Encoded follows the base call in the same way.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        internal MinFlowEvent(Models.IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, sbyte volumeDecimalPlaces)
            : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
        {
            // A null watermeter fails fast here, before the resolver is created.
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;

            _volumeUnit = volumeUnit;

            // The resolver receives this instance and then its single dependency, the watermeter
            // register.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }
    }
}
