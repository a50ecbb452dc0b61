/*
 * Stores a threshold as a pulse count in the one-byte register 0x04 and exposes it as a decimal:
 * the count times PulseWeight times 1000, rounded to a whole number. Both encoding and decoding
 * record the raw count in NumberOfPulses. The public constructor takes the pulse weight; the
 * protected one leaves it to derived classes, which can override PulseWeight.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DefReversePulses : Register<decimal>
	{
		public override byte Number { get { return 0x04; } }
		public override byte Length { get { return 1; } set { } }
		public override bool IsReadOnly { get { return false; } }

        /// <summary>
        /// W/w pulsa [l]
        /// </summary>
        public virtual decimal PulseWeight { get; protected set; }
        public int NumberOfPulses { get; private set; }

        /// <summary>
        /// (249(0xf9)*W/w)/(1/1000)
        /// </summary>
        public virtual decimal MaxValue { get { return this.CalculateValue(249); } }
        /// <summary>
        /// (3 * W/w)/(1/1000)
        /// </summary>
        public virtual decimal MinValue { get { return this.CalculateValue(3); } }
        /// <summary>
        /// (30 * W/w)/(1/1000)
        /// </summary>
        public virtual decimal DefaultValue { get { return CalculateValue(30); } }
	    public decimal Value => base.Value;

	    public DefReversePulses(decimal pulseWeight)
		{
			this.PulseWeight = pulseWeight;
			if(pulseWeight <= decimal.Zero) throw new ArgumentOutOfRangeException("pulseWeight", "pulseWeight can't be greater than 0");
		}

        protected DefReversePulses()
        {
        }

        protected override decimal OnDecode(byte[] data)
		{
			this.NumberOfPulses = data[0];
			return CalculateValue((byte)this.NumberOfPulses);
		}

		protected override byte[] OnEncode(decimal value)
		{
		    // With PulseWeight 0.1, the accepted range runs from 300 (3 pulses) to 24900 (249
		    // pulses).
		    if (value < MinValue || value > MaxValue)
		        throw new ArgumentOutOfRangeException("value", string.Format("value must be in range <{0}, {1}>", this.MinValue, this.MaxValue));

			// This is the inverse of CalculateValue: with PulseWeight 0.1, a value of 3000 gives
			// 3000 / 1000 / 0.1 = 30 pulses, rounded to a whole count.
			var pulses = (int)MathExtensions.Round(value / 1000m / PulseWeight, 0);
			this.NumberOfPulses = pulses;
			return new byte[] { (byte)this.NumberOfPulses };
		}

		public decimal CalculateValue(byte regValue)
		{
			// Example: 30 pulses at a weight of 0.1 give 30 × 0.1 × 1000 = 3000.
			return MathExtensions.Round(regValue * this.PulseWeight * 1000.0M, 0);
		}
	}
}
