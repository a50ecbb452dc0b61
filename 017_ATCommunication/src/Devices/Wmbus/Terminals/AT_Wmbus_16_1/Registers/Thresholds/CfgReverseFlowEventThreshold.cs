/*
 * Reverse-flow event threshold register. It keeps the pulse type, averaging period and unit from
 * its internal constructor and returns them through overrides of CfgReverseFlowEventThresholdBase.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds
{
	public class CfgReverseFlowEventThreshold : CfgReverseFlowEventThresholdBase
	{
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly int _averageDurationPeriod;
		private readonly Units _unit;

		protected override WaterMeterPulseTypes PulseType => _pulseType;
		protected override int AverageDurationPeriod => _averageDurationPeriod;
		public override Units Unit => _unit;
		public override byte Number => RegisterCodes.CfgReverseFlowEventThreshold;

		/// <summary>
		/// Only volume decimal places are taken and passed to the base; no flow decimal places are
		/// involved.
		/// </summary>
		internal CfgReverseFlowEventThreshold(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units unit, sbyte volumeDecimalPlaces)
			: base(volumeDecimalPlaces)
		{
			_pulseType = pulseType;
			_averageDurationPeriod = averageDurationPeriod;
			_unit = unit;
		}
	}
}
