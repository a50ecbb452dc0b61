/*
 * Water-leak threshold configuration register 0xAA for the 18-BH terminal. It stores the pulse
 * type, averaging period and flow unit given at construction and returns them through the base
 * class overrides; the flow decimal places go straight to the base constructor. The 18-BH register
 * list builds it with the device pulse weight, 10, cubic metres per hour and 0.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_18_BH.Registers
{
    public class CfgWaterLeakEventThreshold : CfgWaterLeakEventThresholdBase
    {
        private readonly Enums.WaterMeterPulseTypes _pulseType;
        private readonly int _averageDurationPeriod;
        private readonly Units _flowThresholdDtUnit;
        protected override Enums.WaterMeterPulseTypes PulseType { get { return _pulseType; } }
        protected override int AverageDurationPeriod { get { return _averageDurationPeriod; } }

        public override Units FlowThresholdDtUnit { get { return _flowThresholdDtUnit; } }

        internal CfgWaterLeakEventThreshold(Enums.WaterMeterPulseTypes pulseType, int averageDurationPeriod,
            Units flowThresholdDtUnit, sbyte flowDecimalPlaces)
            : base(flowDecimalPlaces)
        {
            _pulseType = pulseType;
            _averageDurationPeriod = averageDurationPeriod;
            _flowThresholdDtUnit = flowThresholdDtUnit;
        }

        public override byte Number { get { return 0xAA; } }
    }
}
