/*
 * Sets up reverse-flow event threshold register 0xA9 over CfgReverseFlowEventThresholdBase, with a
 * fixed unit and volume decimal places given to the base. The pulse type and averaging period are
 * pulled from the watermeter register's decoded value whenever the base needs them. Threshold
 * values are plain decimals, and the base converts them. Encoded and Decoded follow each base
 * call.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Exceptions;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public class CfgReverseFlowEventThreshold : CfgReverseFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;

        public override Units Unit => _unit;

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter register number while
        /// that register is empty.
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
        /// Numeric cast between the pulse-type enums; with the supported settings, the averaging
        /// period below is 100.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;
        protected override int AverageDurationPeriod => WatermeterValue.AveragingDurationValue;

        public override bool Decode(byte[] data, bool isRead)
        {
            bool result = base.Decode(data, isRead);
            // Fires whether the base decode succeeded or not, but a throwing base skips it.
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
        /// A null watermeter is rejected after the base constructor has run; the watermeter is then
        /// added to a resolver bound to this register.
        /// </summary>
        internal CfgReverseFlowEventThreshold(Watermeter watermeter, Units unit, sbyte volumeDecimalPlaces) : base(volumeDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }

            _watermeter = watermeter;
            _unit = unit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number => 0xA9;
    }
}
