/*
 * Wraps the reverse-flow threshold configuration register, number 0xA9, for the AT_Wmbus_17
 * terminal. Its value is a plain decimal with one unit and volume decimal places. Pulse type and
 * averaging duration are read from the watermeter register, so that register must have a value
 * before either is used. Decode and Encode delegate to the base class and then signal completion
 * through Decoded and Encoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds
{
    public class CfgReverseFlowEventThreshold : CfgReverseFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        /// <summary>
        /// The single unit exposed through Unit, set once in the constructor.
        /// </summary>
        private readonly Units _unit;

        public override Units Unit
        {
            get { return _unit; }
        }

        /// <summary>
        /// Fails fast with the watermeter's register number when that register holds no value yet.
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
        /// The watermeter is the only dependency, returned in a new array each time.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// Throws through WatermeterValue when the watermeter has no value.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Reads AveragingDurationValue from the watermeter on every access rather than caching it.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded fires after the base decode has run, even when it returns false.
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
        /// Takes a decimal rather than a model type; Encoded fires after the base has handled it.
        /// </summary>
        public override bool Encode(decimal value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Volume decimal places go to the base. The watermeter is null-checked, then registered
        /// with the dependency resolver.
        /// </summary>
        internal CfgReverseFlowEventThreshold(Watermeter watermeter, Units unit, sbyte volumeDecimalPlaces) : base(volumeDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _unit = unit;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);        
        }

        public override byte Number
        {
            get { return 0xA9; }
        }

    }
}
