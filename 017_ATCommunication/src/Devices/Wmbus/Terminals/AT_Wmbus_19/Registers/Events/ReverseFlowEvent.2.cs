/*
 * Adapts reverse-flow event register 0x86 to ReverseFlowEventBase, using the watermeter register
 * type named by the alias above. The volume unit is fixed per instance, and the decimal places go
 * to the base. The pulse type is fetched from the watermeter's decoded value each time it is
 * needed. Encode and Decode handle EventData4 values through the base and then raise their events.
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
using Watermeter = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Watermeter;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Events
{
    public class ReverseFlowEvent : ReverseFlowEventBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumeUnit;
        public override Units VolumeUnit => _volumeUnit;

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException naming the watermeter register until that
        /// register holds a value, which blocks conversion on unknown settings.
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
        /// Converts the data pulse type to the Enums type by its numeric value.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        public override bool Decode(byte[] data, bool isRead)
        {
            bool result= base.Decode(data, isRead);
            // Fires after the base returns, whatever its result; a throwing base never reaches it.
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
        /// The null check follows the base constructor, and the watermeter is then registered with
        /// a resolver bound to this instance.
        /// </summary>
        internal ReverseFlowEvent(IDateTimeProvider deviceDateTimeProvider, IEventTypeConfigurationProvider deviceEvents, Watermeter watermeter, Units volumeUnit, sbyte volumeDecimalPlaces) : base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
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

        public override byte Number => 0x86;
    }
}
