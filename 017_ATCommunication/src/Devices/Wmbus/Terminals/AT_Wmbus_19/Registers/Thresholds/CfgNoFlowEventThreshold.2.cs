/*
 * Configures no-flow event threshold register 0xA6 on top of CfgNoFlowEventThresholdBase. It keeps
 * two fixed units, one per measurement and one per day, and passes the volume decimal places to
 * the base. Only the pulse type comes from the watermeter register, read from its decoded value
 * when needed. NoFlowEventThreshold values are encoded and decoded by the base, and each call then
 * raises Encoded or Decoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds

{
    public class CfgNoFlowEventThreshold : CfgNoFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _volumePerMeasurementUnit;
        private readonly Units _volumePerDayUnitUnit;

        public override Units VolumePerMeasurementUnit => _volumePerMeasurementUnit;

        public override Units VolumePerDayUnit => _volumePerDayUnitUnit;


        public event EventHandler Encoded;
        public event EventHandler Decoded;
        /// <summary>
        /// The base constructor runs before the null check. The watermeter is then stored and added
        /// to a resolver bound to this register.
        /// </summary>
        internal CfgNoFlowEventThreshold(Watermeter watermeter, Units volumePerMeasurementUnit,
            Units volumePerDayUnitUnit, sbyte volumeDecimalPlaces) 
            : base(volumeDecimalPlaces)
        {

            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }

            _watermeter = watermeter;
            _volumePerMeasurementUnit = volumePerMeasurementUnit;
            _volumePerDayUnitUnit = volumePerDayUnitUnit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException naming the watermeter register while it has
        /// no value, which stops threshold conversion until the watermeter is known.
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
        /// Cast by numeric value from the data enum into the Enums pulse type.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        public override byte Number => 0xA6;

        public override bool Decode(byte[] data, bool isRead)
        {
            bool result = base.Decode(data, isRead);
            // Raised after any base decode that returns, true or false; an exception from the base
            // prevents it.
            Decoded?.Invoke(this, EventArgs.Empty);
            return result;
        }

        public override bool Encode(NoFlowEventThreshold value)
        {
            bool result = base.Encode(value);
            // As with Decoded, the event follows every base encode that returns.
            Encoded?.Invoke(this, EventArgs.Empty);
            return result;

        }
    }
}
