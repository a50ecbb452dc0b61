/*
 * Wraps the water-leak threshold configuration register, number 0xAA, for the AT_Wmbus_17
 * terminal. It keeps a flow threshold unit from the constructor and passes flow decimal places to
 * the base class. Pulse type and averaging duration are derived from the watermeter register, and
 * AtValueFromRegisterIsNeededException is thrown while that register has no value. Decode and
 * Encode return the base result after raising their events.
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
    public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        /// <summary>
        /// Backs FlowThresholdDtUnit; fixed for the lifetime of the register.
        /// </summary>
        private readonly Units _flowThresholdDtUnit;

        public override Units FlowThresholdDtUnit
        {
            get { return _flowThresholdDtUnit; }
        }

        /// <summary>
        /// Returns the watermeter's typed Value only once its ValueObject is non-null; otherwise
        /// throws with the watermeter's number.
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
        /// Creates a one-element array naming the watermeter each time it is read.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[]
                                       {
                                         _watermeter
                                       }; }
        }

        /// <summary>
        /// A direct enum cast of the watermeter's stored pulse type.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes)WatermeterValue.PulseType; }
        }

        /// <summary>
        /// Follows the watermeter's current averaging duration; throws if the watermeter is empty.
        /// </summary>
        protected override int AverageDurationPeriod
        {
            get { return WatermeterValue.AveragingDurationValue; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// The event fires after decoding but before the result is handed back to the caller.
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
        /// If base.Encode throws, Encoded is not raised and the exception reaches the caller.
        /// </summary>
        public override bool Encode(WaterLeakageThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The base receives the flow decimal places before the null check on the watermeter runs.
        /// </summary>
        internal CfgWaterLeakEventThreshold(Watermeter watermeter, Units flowThresholdDtUnit, sbyte flowDecimalPlaces) :
            base(flowDecimalPlaces)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;
            _flowThresholdDtUnit = flowThresholdDtUnit;
            
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get { return 0xAA; }
        }
    }
}
