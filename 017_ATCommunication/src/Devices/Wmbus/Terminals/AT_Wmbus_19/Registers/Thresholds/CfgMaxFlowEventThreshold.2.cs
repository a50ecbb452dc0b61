/*
 * Ties the maximum-flow event threshold to the shared watermeter register. The pulse type and
 * averaging period that the base conversion needs are read from the watermeter's decoded value
 * each time they are asked for. Decoded or Encoded is raised after each base decode or encode. The
 * flow unit and decimal places are set once at construction; the collection gives M3perH with 3
 * decimals, the same as the flow register.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Converters.EventThreshold;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Communication.Registers.Converters;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds
{
    public class CfgMaxFlowEventThreshold : CfgMaxFlowEventThresholdBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _flowThresholdDvUnit;

        public event System.EventHandler Encoded;
        public event System.EventHandler Decoded;

        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, System.EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// The threshold type comes from the AT_Wmbus_16_1 Data namespace and is written out in
        /// full, which keeps it apart from the AT_Wmbus_19 Data namespace imported above. Encoded
        /// fires even if the base returns false.
        /// </summary>
        public override bool Encode(AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data.MaxFlowEventThreshold value)
        {
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, System.EventArgs.Empty);
            }

            return result;
        }

        public override Units FlowThresholdDvUnit => _flowThresholdDvUnit;

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter's register number while
        /// its ValueObject is null, so the watermeter must be decoded before this threshold is
        /// converted.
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

        public override IRegister[] IsDependentOn => new IRegister[]
        {
            _watermeter
        };

        protected override WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;

        protected override int AverageDurationPeriod
        {
	        get { return WatermeterValue.AveragingDurationValue; }
        }

        /// <summary>
        /// The decimal places go to the base constructor while the unit is kept here. The null
        /// check runs before anything is stored.
        /// </summary>
        internal CfgMaxFlowEventThreshold(Watermeter watermeter, Units flowThresholdDvUnit, sbyte flowDecimalPlaces) : 
			base(flowDecimalPlaces)
        {
            if (watermeter == null) 
                throw new System.ArgumentNullException("watermeter");

            _watermeter = watermeter;
            _flowThresholdDvUnit = flowThresholdDvUnit;
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(watermeter);
        }


        public override byte Number
        {
	        get { return 0xA8; }
        }
    }
}
