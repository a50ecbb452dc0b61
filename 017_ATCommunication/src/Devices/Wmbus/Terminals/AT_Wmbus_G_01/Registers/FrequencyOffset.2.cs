/*
 * Stores a frequency offset in one signed byte as steps of 1.59. The range is ±127 steps, or
 * -201.93 to 201.93.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class FrequencyOffset : Register<decimal>
	{
		const decimal Multiplier = 1.59M;

		public decimal MaxValue
		{
			get { return CalculateValue(127); }
		}

		public decimal MinValue
		{
			get { return CalculateValue(-127); }
		}

		public override byte Length
		{
			get { return 1; }
			set { }
		}

		public override byte Number
		{
			get { return 27; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		private decimal CalculateValue(sbyte rawValue)
		{
			return rawValue * Multiplier;
		}

		protected override decimal OnDecode(byte[] data)
		{
			// The byte is reinterpreted as signed, so 0xFF decodes as -1 * 1.59 = -1.59.
			var val = (sbyte)data[0];

			return CalculateValue(val);
		}

		protected override byte[] OnEncode(decimal value)
		{
			if ((value > MaxValue) || (value < MinValue))
			{
				throw new ArgumentException($"value is out of range <{MinValue}, {MaxValue}>");
			}

			// The cast to sbyte drops the fraction: 5.0 / 1.59 ≈ 3.14 gives 3, which decodes as
			// 4.77.
			var val = (sbyte)(value / Multiplier);

			return new[] { (byte)val };
		}
	}
}
