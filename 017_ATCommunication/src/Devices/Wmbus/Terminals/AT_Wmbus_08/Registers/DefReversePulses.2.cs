/*
 * Converts one writable byte of reverse pulses to and from a value scaled by the pulse weight.
 * Decoding and encoding both go through CalculateValue's factor of PulseWeight × 1000, and both
 * record the raw byte in NumberOfPulses.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DefReversePulses : Register<decimal>
	{
		public override byte Number { get { return 4; } }

		public override byte Length { get { return 1; } set { } }

		public override bool IsReadOnly { get { return false; } }

		public virtual decimal PulseWeight { get; protected set; }

		public int NumberOfPulses { get; private set; }

		public virtual decimal MaxValue { get { return CalculateValue(249); } }

		public virtual decimal MinValue { get { return CalculateValue(3); } }

		public virtual decimal DefaultValue { get { return CalculateValue(30); } }

		public new decimal Value { get { return base.Value; } }

		public DefReversePulses(decimal pulseWeight)
		{
			PulseWeight = pulseWeight;

			if (pulseWeight <= 0)
				throw new ArgumentOutOfRangeException("pulseWeight", "pulseWeight can't be greater than 0");
		}

		protected DefReversePulses()
		{
		}

		protected override decimal OnDecode(byte[] data)
		{
			NumberOfPulses = data[0];
			return CalculateValue((byte)NumberOfPulses);
		}

		protected override byte[] OnEncode(decimal value)
		{
			if (value < MinValue || value > MaxValue)
				throw new ArgumentOutOfRangeException("value", string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));

			// This inverts CalculateValue: with PulseWeight 0.01, a value of 300 gives 300 / 1000
			// / 0.01 = 30, which fits in one byte after the range check.
			int i = (int)MathExtensions.Round(value / (decimal)1000 / PulseWeight, 0);
			NumberOfPulses = i;
			return new[] { (byte)NumberOfPulses };
		}

		/// <summary>
		/// The result is rounded to a whole number. With PulseWeight 0.01, raw 30 gives 300, and
		/// the limits run from 30 (raw 3) to 2490 (raw 249).
		/// </summary>
		public decimal CalculateValue(byte regValue)
		{
			return MathExtensions.Round(regValue * PulseWeight * 1000, 0);
		}
	}
}
