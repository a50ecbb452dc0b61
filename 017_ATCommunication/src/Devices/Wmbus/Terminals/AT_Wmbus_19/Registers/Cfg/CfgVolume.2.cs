/*
 * Configures volume register 0xA1 by extending CfgVolumeBase with settings taken from a shared
 * watermeter register. The unit and decimal places are fixed when the register is built. The pulse
 * type and averaging period are read from the watermeter's decoded value each time the base asks
 * for them, so the watermeter must hold a value before this register is converted. Encode and
 * Decode pass the work to the base class and then raise Encoded or Decoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Cfg
{
    public class CfgVolume : CfgVolumeBase,IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly sbyte _decimalPlaces;
        public override sbyte ValueDecimalPlaces => _decimalPlaces;

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter register number while
        /// that register has no value, so no conversion runs on missing settings.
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
        /// The cast maps the data enum to the Enums type by numeric value, so the two enums must
        /// keep matching numbers.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        /// <summary>
        /// With the only averaging duration the data class supports (Seconds100), this gives 100.
        /// </summary>
        protected override int AverageDurationPeriod => WatermeterValue.AveragingDurationValue;
        public override Units Unit => _unit;

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        public override bool Decode(byte[] data, bool isRead)
        {
            bool result = base.Decode(data, isRead);
            // Decoded fires whether the base returned true or false; an exception from the base
            // skips it.
            Decoded?.Invoke(this, EventArgs.Empty);
            return result;
        }

        public override bool Encode(decimal value)
        {
            bool result = base.Encode(value);
            Encoded?.Invoke(this, EventArgs.Empty);
            return result;

        }

        /// <summary>
        /// Rejects a null watermeter before any field is set, then adds the watermeter to a
        /// dependency resolver bound to this register.
        /// </summary>
        internal CfgVolume(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {

            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number => 0xA1;
    }
}
