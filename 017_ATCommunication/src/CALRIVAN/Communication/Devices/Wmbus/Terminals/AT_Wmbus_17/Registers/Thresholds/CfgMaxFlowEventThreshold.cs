/*
 * Max-flow threshold configuration register. The shared threshold base handles the encoding with
 * the flow decimal places given at construction. This class supplies the threshold unit and, from
 * a watermeter register, the pulse type and averaging duration. Both watermeter-derived properties
 * go through WatermeterValue and throw AtValueFromRegisterIsNeededException while that register
 * has no value, so it must be read first. Encode and Decode forward to the base and raise Encoded
 * or Decoded once it returns.
 */
using System;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Enums;
using CALRIVAN.Models.Parameters;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds
{
    public  class CfgMaxFlowEventThreshold : CfgMaxFlowEventThresholdBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;
        /// <summary>
        /// Fixed at construction and returned unchanged by FlowThresholdDvUnit.
        /// </summary>
        private readonly Units _flowThresholdDvUnit;

        public override Units FlowThresholdDvUnit
        {
            get { return _flowThresholdDvUnit; }
        }

        /// <summary>
        /// Single point where the watermeter value is fetched; the null check turns a missing read
        /// into an exception that names the watermeter register.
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
            get
            {
                // The watermeter register is the only dependency listed; a new array is returned
                // on every call.
                return new IRegister[] { _watermeter };
            }
        }

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        protected override int AverageDurationPeriod
        {
            get
            {
                // Goes through WatermeterValue, so it fails in the same way as PulseType when the
                // watermeter register is empty.
                return WatermeterValue.AveragingDurationValue;
            }
        }

        /// <inheritdoc/>
        public event EventHandler Encoded;

        /// <inheritdoc/>
        public event EventHandler Decoded;

        /// <inheritdoc />
        public override bool Decode(byte[] data, bool isRead)
        {
            // Notification comes after decoding and does not depend on the returned flag.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(AT_Wmbus_16_1.Registers.Data.MaxFlowEventThreshold value)
        {
            // Encoded is raised after the base has encoded the value, whatever it returned.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        internal CfgMaxFlowEventThreshold(Watermeter watermeter, Units flowThresholdDvUnit, sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
        {
            // Validated before assignment so no resolver is ever created with a null dependency.
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;

            _flowThresholdDvUnit = flowThresholdDvUnit;

            // Registers this instance with the watermeter register as its dependency, after
            // _watermeter is set.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get
            {
                return 0xa8;
            }
        }
    }
}
