/*
 * Min-flow event threshold register. It keeps the pulse type, averaging period and two units from
 * its internal constructor and returns them through overrides of CfgMinFlowEventThresholdBase.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds
{
	public class CfgMinFlowEventThreshold : CfgMinFlowEventThresholdBase
	{
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly int _averageDurationPeriod;
		private readonly Units _flowThresholdDtUnit;

		protected override WaterMeterPulseTypes PulseType => _pulseType;
		protected override int AverageDurationPeriod => _averageDurationPeriod;
		public override Units FlowThresholdDtUnit => _flowThresholdDtUnit;
		/// <summary>
		/// A get-only auto-property set once in the constructor, in place of a named readonly field
		/// like the other settings.
		/// </summary>
		public override Units VolumePerMeasurementUnit { get; }
		public override byte Number => RegisterCodes.CfgMinFlowEventThreshold;

		/// <summary>
		/// The volume unit comes before the flow unit in the parameter list. The volume and flow
		/// decimal places go to the base constructor in that same order, so callers must keep them
		/// apart.
		/// </summary>
		internal CfgMinFlowEventThreshold(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units volumePerMeasurementUnit, Units flowThresholdDtUnit, sbyte volumeDecimalPlaces, sbyte flowDecimalPlaces)
			: base(volumeDecimalPlaces, flowDecimalPlaces)
		{
			_pulseType = pulseType;
			_averageDurationPeriod = averageDurationPeriod;
			_flowThresholdDtUnit = flowThresholdDtUnit;
			VolumePerMeasurementUnit = volumePerMeasurementUnit;
		}
	}
}
