/*
 * Configuration register 0xA1 holding a volume whose scaling depends on the Watermeter register.
 * Pulse type and averaging period are not fixed at construction; they are read from the
 * Watermeter's current value each time the base class asks, so that register must be decoded
 * first. Encode and Decode defer to the base class and then raise Encoded or Decoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Cfg
{
    public class CfgVolume : CfgVolumeBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly sbyte _decimalPlaces;
        public override sbyte ValueDecimalPlaces { get { return _decimalPlaces; } }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException carrying the Watermeter's number while it
        /// has no value, which tells callers which register to read first.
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

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _watermeter }; }
        }

        protected override Enums.WaterMeterPulseTypes PulseType
        {
            // Converts between the two pulse-type enums by underlying value.
            get { return (Enums.WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        protected override int AverageDurationPeriod
        {
            // For 100 seconds, the only averaging duration Watermeter supports, this returns 100.
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public override Units Unit
        {
            get { return _unit; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);
            // The event is raised whatever the base returned, and only after the base has
            // finished, so handlers see the decoded state.
            if (Decoded != null)
            {
                this.Decoded(this, EventArgs.Empty);
            }
            return result;
        }
        public override bool Encode(decimal value)
        {
            // Encoded follows the same pattern: it fires after the base encode, whether or not
            // that encode succeeded.
            var result = base.Encode(value);
            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }
            return result;
        }

        internal CfgVolume(Watermeter watermeter, Units unit, sbyte decimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _unit = unit;
            _decimalPlaces = decimalPlaces;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number { get { return 0xA1; } }
    }
}
