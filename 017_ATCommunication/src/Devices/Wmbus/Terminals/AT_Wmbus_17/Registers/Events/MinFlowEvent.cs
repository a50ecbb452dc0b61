/*
 * Wraps the minimum-flow event register, number 0x84, for the AT_Wmbus_17 terminal. Unlike the
 * maximum-flow event, it takes only a volume unit and volume decimal places and overrides only the
 * pulse type, which it reads from the watermeter register. Reading PulseType before the watermeter
 * holds a value throws AtValueFromRegisterIsNeededException with the watermeter's number. Decode
 * and Encode run the base logic first and raise their event afterwards.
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
    /// <summary>
    /// The class is public but its constructor is internal, so instances can only be created inside
    /// this assembly.
    /// </summary>
    public class MinFlowEvent : MinFlowEventBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumeUnit;

        public override Units VolumeUnit
        {
            get { return _volumeUnit; }
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter's number while that
        /// register's ValueObject is null; otherwise returns its typed Value.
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
        /// A new array is returned each time, so callers cannot alter the stored dependency through
        /// it.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// Depends on WatermeterValue, so it throws until the watermeter register has a value.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// The result of base.Decode is returned unchanged. Decoded is raised even when that result
        /// is false.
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
        /// Encoded is raised only if base.Encode returns without throwing.
        /// </summary>
        public override bool Encode(EventData4 value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The watermeter null check happens after the base constructor has already run with the
        /// decimal places.
        /// </summary>
        internal MinFlowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, sbyte volumeDecimalPlaces) :
            base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _volumeUnit = volumeUnit;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);        
        }

        public override byte Number
        {
            get { return 0x84; }
        }

    }
}
