/*
 * Writable 4-byte counter, register 2, that stores a pulse count; volume is the count times
 * PulseWeight, rounded to 3 places. Decoding and encoding both update NumberOfPulses, which
 * GetParameters reports next to the volume. Writes are limited to the range from zero to MaxValue.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Apt.Utils;
using Units = AT.Models.Parameters.Units;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class Volume : Register<decimal>
	{
		public decimal DefaultValue
		{
			get
			{
				return MinValue;
			}
		}

		/// <summary>
		/// Starts from the volume of Int32.MaxValue pulses cut by FloorTo9, turns it back into
		/// whole pulses, and steps down one pulse if rounding pushed the result above that limit.
		/// This keeps the result tied to a whole pulse count that fits the register.
		/// </summary>
		public virtual decimal MaxValue 
		{
			get
			{
				var max = CalculateValue(Int32.MaxValue).FloorTo9(3);
				var numberOfPulses = GetNumberOfPulses(max);
				var value = CalculateValue(numberOfPulses);
				return value <= max ? value : CalculateValue(numberOfPulses - 1);
			} 
		}

		public decimal MinValue
		{
			get { return decimal.Zero; }
		}

		public override byte Number
		{
			get { return 2; }
		}

		public override byte Length
		{
			get { return 4; }
			set { }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public int NumberOfPulses { get; private set; }

		/// <summary>
		/// Stays zero after the protected constructor until a derived class sets it, and
		/// GetNumberOfPulses divides by it.
		/// </summary>
		public virtual decimal PulseWeight { get; protected set; }

		public decimal Value
		{
			get { return base.Value; }
		}

		protected Volume()
		{ }

		public Volume (decimal pulseWeight)
		{
			// The weight is assigned before the check, but a weight of zero or less still throws,
			// so no such instance is returned.
			PulseWeight = pulseWeight;
			if (pulseWeight <= Decimal.Zero) 
				throw new Exception ("Wartość impulsowanie musi być większa niż 0");
		}

		protected override decimal OnDecode(byte[] data)
		{
			NumberOfPulses = BitConverterExtension.ToInt32(data, 0);
			return CalculateValue(NumberOfPulses);
		}

		protected override byte[] OnEncode(decimal value)
		{
			if (value < MinValue || value > MaxValue)
				throw new ArgumentOutOfRangeException("value", String.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
			NumberOfPulses = GetNumberOfPulses(value);
			return BitConverterExtension.GetBytes(NumberOfPulses);
		}

		protected int GetNumberOfPulses(decimal value)
		{
			// Rounds to the nearest whole pulse: with weight 0.01, a value of 1.234 gives 123
			// pulses, which decodes back as 1.23.
			return (int)(value / PulseWeight).Round(0);
		}

		protected decimal CalculateValue(int numberOfPulses)
		{
			return (numberOfPulses*PulseWeight).Round(3);
		}

		public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[]
			       {
				       new Numeric(Types.PulseCount, NumberOfPulses, format: "1.1"),
				       new Numeric(Types.Volume, Value, unit: Units.M3, format: "1.1")
			       };
		}

		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}
	}
}
