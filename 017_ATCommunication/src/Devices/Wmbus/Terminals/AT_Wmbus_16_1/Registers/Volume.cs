/*
 * Volume register whose computation is inherited from VolumeBase. This subclass only keeps the
 * pulse type, averaging period, unit and decimal places from its internal constructor and returns
 * them through overrides.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
	/// <summary>
	/// Pulse counter (0x10), scaled by the fixed pulse weight.
	/// </summary>
	public class Volume : VolumeBase
	{
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly int _averageDurationPeriod;
		private readonly Units _unit;
		private readonly sbyte _decimalPlaces;

		protected override WaterMeterPulseTypes PulseType => _pulseType;
		protected override int AverageDurationPeriod => _averageDurationPeriod;
		public override Units Unit => _unit;
		/// <summary>
		/// Unlike Flow's protected DecimalPlaces, this override is the public ValueDecimalPlaces.
		/// </summary>
		public override sbyte ValueDecimalPlaces => _decimalPlaces;
		public override byte Number => RegisterCodes.Volume;

		/// <summary>
		/// Internal, so only this assembly creates Volume registers. The readonly fields fix these
		/// settings for the instance.
		/// </summary>
		internal Volume(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units unit, sbyte decimalPlaces)
		{
			_pulseType = pulseType;
			_averageDurationPeriod = averageDurationPeriod;
			_unit = unit;
			_decimalPlaces = decimalPlaces;
		}
	}
}
