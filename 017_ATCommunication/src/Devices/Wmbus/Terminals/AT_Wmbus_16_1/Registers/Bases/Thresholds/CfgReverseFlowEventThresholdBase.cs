/*
 * Base for a writable one-byte reverse flow threshold that holds a volume. The raw byte is
 * converted through the volume calculator with the subclass's pulse type and unit, then rounded at
 * the decimal places given to the constructor. The allowed range runs from raw 1 rounded up to raw
 * 255 rounded down.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Thresholds
{
	public abstract class CfgReverseFlowEventThresholdBase : RegisterDecimal
	{
		private readonly sbyte _volumeDecimalPlaces;

		protected abstract WaterMeterPulseTypes PulseType { get; }

		protected abstract int AverageDurationPeriod { get; }

		#region IDecimalRegister Members

		public override decimal MinValue
		{
			get { return CalculateVolume(1, MathExtensions.Ceiling); }
		}

		public override decimal MaxValue
		{
			get { return CalculateVolume(255, MathExtensions.Floor); }
		}

		#endregion

		#region IDecimalRegister Members

		public abstract Units Unit { get; }
		public sbyte ValueDecimalPlaces { get { return _volumeDecimalPlaces; } }

		#endregion

		public override bool IsReadOnly { get { return false; } }
		
		protected CfgReverseFlowEventThresholdBase(sbyte volumeDecimalPlaces)
		{
			_volumeDecimalPlaces = volumeDecimalPlaces;
		}

		protected override decimal OnDecode(byte[] data)
		{
			return CalculateVolume(data[0]);
		}

		protected override byte[] OnEncode(decimal value)
		{
			return new[] { CalculateVolumeRegisterValue(value) };
		}

		/// <summary>
		/// A single byte; assignments are ignored.
		/// </summary>
		public override byte Length { get { return 1;} set {} }


		#region Converter methods

		/// <summary>
		/// The bounds pass Ceiling or Floor, and decoding passes nearest rounding.
		/// </summary>
		private decimal CalculateVolume(byte rawValue, Func<decimal, int, decimal> round)
		{
			decimal result = VolumeCalculator.CalculateVolume(PulseType, Unit, rawValue);
			result = round(result, _volumeDecimalPlaces);
			return result;
		}

		public decimal CalculateVolume(byte rawValue)
		{
			return CalculateVolume(rawValue, MathExtensions.Round);
		}

		/// <summary>
		/// The volume is rounded first. The calculator result is then cast to a byte without the
		/// extra whole-number rounding that the flow registers apply.
		/// </summary>
		public byte CalculateVolumeRegisterValue(decimal volume)
		{
			volume = MathExtensions.Round(volume, _volumeDecimalPlaces);
			return (byte)VolumeCalculator.CalculateRegisterValue(PulseType, Unit, volume);
		}

		#endregion

		public override string ToString()
		{
			return string.Format("objętość/czas pomiaru: {0}", this.Value);
		}
	}
}
