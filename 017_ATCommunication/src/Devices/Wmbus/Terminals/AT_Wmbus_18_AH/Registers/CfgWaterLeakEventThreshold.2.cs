/*
 * Water-leak threshold configuration register 0xAA for the AT_Wmbus_18_AH model. Its pulse type,
 * averaging period and flow threshold unit are fixed when it is built rather than read from
 * another register, and the flow decimal places go to CfgWaterLeakEventThresholdBase.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_AH.Registers
{
    public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase
    {
        private readonly WaterMeterPulseTypes _pulseType;
        private readonly int _averageDurationPeriod;
        private readonly Units _flowThresholdDtUnit;

        protected override WaterMeterPulseTypes PulseType => _pulseType;
        protected override int AverageDurationPeriod => _averageDurationPeriod;
        public override Units FlowThresholdDtUnit => _flowThresholdDtUnit;

        internal CfgWaterLeakEventThreshold(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units flowThresholdDtUnit, sbyte flowDecimalPlaces) : base(flowDecimalPlaces)
        {
            _pulseType = pulseType;
            _averageDurationPeriod = averageDurationPeriod;
            _flowThresholdDtUnit = flowThresholdDtUnit;
        }

        public override byte Number => 0xAA;
    }
}
