/*
 * Max-flow event threshold register. It keeps the pulse type, averaging period and
 * FlowThresholdDvUnit from its internal constructor and returns them through overrides of
 * CfgMaxFlowEventThresholdBase.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds
{
	public class CfgMaxFlowEventThreshold : CfgMaxFlowEventThresholdBase
	{
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly int _averageDurationPeriod;
		private readonly Units _flowThresholdDvUnit;

		protected override WaterMeterPulseTypes PulseType => _pulseType;
		protected override int AverageDurationPeriod => _averageDurationPeriod;
		public override Units FlowThresholdDvUnit => _flowThresholdDvUnit;
		public override byte Number => RegisterCodes.CfgMaxFlowEventThreshold;

		/// <summary>
		/// The flow decimal places are not stored here; they go straight to the base constructor,
		/// which holds that setting.
		/// </summary>
		internal CfgMaxFlowEventThreshold(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units flowThresholdDvUnit, sbyte flowDecimalPlaces)
			: base(flowDecimalPlaces)
		{
			_pulseType = pulseType;
			_averageDurationPeriod = averageDurationPeriod;
			_flowThresholdDvUnit = flowThresholdDvUnit;
		}
	}
}
