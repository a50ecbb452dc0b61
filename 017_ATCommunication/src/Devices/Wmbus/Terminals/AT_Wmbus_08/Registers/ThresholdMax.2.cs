/*
 * Converts a one-byte register into a threshold of 360 times the register times the pulse weight,
 * and back again. MinValue and MaxValue come from the same conversion for registers 1 and 255, so
 * they follow the pulse weight. Encoding rejects anything outside them.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ThresholdMax : Register<Decimal>
    {
        #region Properties

        /// <summary>
        /// Equals MinValue, so it also depends on the pulse weight.
        /// </summary>
        public virtual decimal DefaultValue
        {
            get { return MinValue; }
        }

        public Decimal MaxValue
        {
            get
            {
                return CalculateValue(0xFF);

            }
        }

        public Decimal MinValue
        {
            get
            {
                return CalculateValue(0x01);
            }
        }

        public override byte Length
        {
            get
            {
                return 1;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 0x09; //9
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public virtual decimal PulseWeight { get; protected set; }

        #endregion Properties

        #region Constructors

        public ThresholdMax(Decimal pulseWeight)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        /// <summary>
        /// Leaves PulseWeight at 0, which makes every bound and decoded value 0 unless a derived
        /// type supplies a weight.
        /// </summary>
        protected ThresholdMax()
        {
        }

        #endregion Constructors

        #region Methods

        protected override Decimal OnDecode(Byte[] data)
        {
            return CalculateValue(data[0]);
        }

        /// <summary>
        /// A register value of 0 is treated as 1; with a pulse weight of 0.01, register 1 gives 3.6
        /// and register 255 gives 918.
        /// </summary>
        protected virtual decimal CalculateValue(byte regValue)
        {
            if (regValue == 0)
            {
                regValue = 1;
            }
            return MathExtensions.Round((360 * regValue) * PulseWeight, 3);
        }

        /// <summary>
        /// The result is clamped to 0..255 before the byte cast. Example with weight 0.01: 100 /
        /// 0.01 / 360 is about 27.78, which becomes 28 and decodes back to 100.8 rather than 100.
        /// </summary>
        protected virtual Byte CalculateRegValue(Decimal value)
        {
            var regValue = MathExtensions.Round(value / PulseWeight / 360, 0);
            if (regValue > 255)
            {
                regValue = 255;
            }
            else if (regValue < 0)
            {
                regValue = 0;
            }
            return (Byte)regValue;
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Bounds are recomputed on each call from the current PulseWeight.
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));

            }
            var regValue = (Decimal)CalculateRegValue(value);
            return new Byte[] { (Byte)regValue };
        }

        #endregion Methods
    }
}
