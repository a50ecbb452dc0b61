/*
 * No-flow event threshold register. It keeps the pulse type and the per-measurement and per-day
 * volume units, and returns them through overrides of CfgNoFlowEventThresholdBase.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds
{
	public class CfgNoFlowEventThreshold : CfgNoFlowEventThresholdBase
	{
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly Units _volumePerMeasurementUnit;
		private readonly Units _volumePerDayUnit;

		protected override WaterMeterPulseTypes PulseType => _pulseType;
		public override Units VolumePerMeasurementUnit => _volumePerMeasurementUnit;
		public override Units VolumePerDayUnit => _volumePerDayUnit;
		public override byte Number => RegisterCodes.CfgNoFlowEventThreshold;

		/// <summary>
		/// Takes no averaging period, unlike the flow-based thresholds. The volume decimal places
		/// go straight to the base constructor rather than being stored here.
		/// </summary>
		internal CfgNoFlowEventThreshold(WaterMeterPulseTypes pulseType, Units volumePerMeasurementUnit, Units volumePerDayUnit, sbyte volumeDecimalPlaces)
			: base(volumeDecimalPlaces)
		{
			_pulseType = pulseType;
			_volumePerMeasurementUnit = volumePerMeasurementUnit;
			_volumePerDayUnit = volumePerDayUnit;
		}
	}
}
