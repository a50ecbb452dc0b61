/*
 * Converts a one-byte register into a threshold of 7200 divided by the register, times the pulse
 * weight, and back again. A larger register therefore means a smaller value, which is why MaxValue
 * uses register 1 and MinValue register 255. Encoding rejects values outside that pair.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ThresholdMin : Register<Decimal>
    {
        #region Properties

        public virtual decimal DefaultValue
        {
            get { return MinValue; }
        }

        public Decimal MaxValue
        {
            get
            {
                return CalculateValue(0x01);
            }
        }

        public Decimal MinValue
        {
            get
            {
                return CalculateValue(0xFF);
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
                return 0x08; //8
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

        public ThresholdMin(Decimal pulseWeight)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        /// <summary>
        /// Leaves PulseWeight at 0, making bounds and decoded values 0 unless a derived type
        /// supplies a weight.
        /// </summary>
        protected ThresholdMin()
        {
        }

        #endregion Constructors

        #region Methods

        protected override Decimal OnDecode(Byte[] data)
        {
            return CalculateValue(data[0]);
        }

        /// <summary>
        /// 7200 / regValue is integer division, so register 255 gives 28 rather than 28.24. With a
        /// weight of 0.01 the bounds are 0.28 and 72, and a register value of 0 is treated as 1.
        /// </summary>
        protected virtual decimal CalculateValue(byte regValue)
        {
            if (regValue == 0)
            {
                regValue = 1;
            }
            return MathExtensions.Round((7200/regValue)*PulseWeight, 3);
        }

        /// <summary>
        /// Computes 7200 times the weight divided by the value, rounded and clamped to 1..255,
        /// while a value of zero or less yields 255. With a weight of 0.01, 36 gives 2, which
        /// decodes back to 36.
        /// </summary>
        protected virtual Byte CalculateRegValue(Decimal value)
        {
            if (value > 0)
            {
                var regValue = MathExtensions.Round(new decimal(7200) / value * PulseWeight, 0);
                if (regValue > 255)
                {
                    regValue = 255;
                }
                if (regValue <= 0)
                {
                    regValue = 1;
                }
                return (Byte)regValue;
            }
            return 255;
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));

            }
            var regValue = CalculateRegValue(value);
            return new Byte[] { regValue };
        }

        #endregion Methods
    }
}
