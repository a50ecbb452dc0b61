/*
 * Wraps the maximum-flow threshold configuration register, number 0xA8, for the AT_Wmbus_17
 * terminal. It supplies a flow threshold unit fixed at construction. Pulse type and averaging
 * duration are pulled on demand from the watermeter register, which must hold a value first.
 * Decode and Encode forward to the base class and then raise Decoded or Encoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Thresholds
{
    public class CfgMaxFlowEventThreshold : CfgMaxFlowEventThresholdBase, IDependentRegister
    {
        /// <summary>
        /// Constructed with this register and the watermeter added; not read elsewhere in this
        /// class.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _flowThresholdDvUnit;

        public override Units FlowThresholdDvUnit
        {
            get { return _flowThresholdDvUnit; }
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException naming the watermeter register when it has
        /// no value yet, instead of returning a null.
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
        /// Lists the watermeter as the single dependency, in a newly built array on every access.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// Converts the watermeter's stored pulse type with a plain enum cast.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Passes through the watermeter's AveragingDurationValue, so a change in that register
        /// shows up on the next read.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded fires after the base decode has finished, regardless of its boolean result.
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
        /// Encoded fires only after base.Encode returns, and the base result is passed back
        /// unchanged.
        /// </summary>
        public override bool Encode(MaxFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Only the flow decimal places reach the base; the unit is kept here, and a null
        /// watermeter is rejected.
        /// </summary>
        internal CfgMaxFlowEventThreshold(Watermeter watermeter, Units flowThresholdDvUnit, sbyte flowDecimalPlaces) : base(flowDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _flowThresholdDvUnit = flowThresholdDvUnit;

            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);        
        }

        public override byte Number
        {
            get { return 0xA8; }
        }

    }
}
