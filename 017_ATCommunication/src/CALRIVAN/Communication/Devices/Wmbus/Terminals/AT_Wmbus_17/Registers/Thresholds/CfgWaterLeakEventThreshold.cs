/*
 * Water-leak threshold configuration register. The shared base uses the flow decimal places given
 * at construction. This class adds a flow-threshold unit and, from a watermeter register, the
 * pulse type and averaging duration. Any read of those two properties before the watermeter
 * register has a value throws AtValueFromRegisterIsNeededException naming that register. Decode
 * and Encode leave the work to the base and then raise Decoded or Encoded for listeners.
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
    public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        /// <summary>
        /// Required dependency, guaranteed non-null by the constructor.
        /// </summary>
        private readonly Watermeter _watermeter;
        /// <summary>
        /// Readonly; returned unchanged by FlowThresholdDtUnit.
        /// </summary>
        private readonly Units _flowThresholdDtUnit;

        public override Units FlowThresholdDtUnit
        {
            get { return _flowThresholdDtUnit; }
        }

        /// <summary>
        /// Single fetch point for watermeter data; the null check stops a read before the
        /// watermeter register has a value.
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
                // New array each call; the watermeter register is the only entry.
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
                // Fails through WatermeterValue just like PulseType when the watermeter register
                // is empty.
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
            // The event is raised only if the base returns normally, regardless of the flag it
            // returns.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(AT_Wmbus_16_1.Registers.Data.WaterLeakageThreshold value)
        {
            // Encoded follows the base call in the same way.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        internal CfgWaterLeakEventThreshold(Watermeter watermeter, Units flowThresholdDtUnit, sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
        {
            // Checked first, so the resolver is never created around a null dependency.
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _watermeter = watermeter;

            _flowThresholdDtUnit = flowThresholdDtUnit;

            // Registers this instance with the watermeter register as its dependency.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        public override byte Number
        {
            get
            {
                return 0xaa;
            }
        }
    }
}
