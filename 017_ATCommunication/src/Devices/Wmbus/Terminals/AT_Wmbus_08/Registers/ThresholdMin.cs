/*
 * Writable one-byte register 8 whose value is inversely proportional to the stored byte: value =
 * (7200 / register) × pulse weight. Because of the inverse, MinValue comes from register 255 and
 * MaxValue from register 1. OnEncode checks the range, and CalculateRegValue turns the value back
 * into a byte.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ThresholdMin : Register<decimal>
    {
        public virtual decimal DefaultValue
        {
            get { return MinValue; }
        }

        public decimal MaxValue
        {
            get { return CalculateValue(1); }
        }

        public decimal MinValue
        {
            get { return CalculateValue(255); }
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
                return 8;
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

        public ThresholdMin(decimal pulseWeight)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        /// <summary>
        /// Leaves PulseWeight at zero, for derived types that set or override it.
        /// </summary>
        protected ThresholdMin()
        {
        }

        protected override decimal OnDecode(byte[] data)
        {
            return CalculateValue(data[0]);
        }

        protected virtual decimal CalculateValue(byte regValue)
        {
            // Register 0 is read as 1 so the division never has a zero divisor. The division is
            // between integers, so 7200 / 8 gives 900, and with weight 0.01 the value is 9.
            if (regValue == 0)
            {
                regValue = 1;
            }
            return MathExtensions.Round((7200 / regValue) * PulseWeight, 3);
        }

        protected virtual byte CalculateRegValue(decimal value)
        {
            byte regValue;
            // Non-positive values map to 0xFF, the largest register and so the smallest threshold.
            // Otherwise the result is clamped to 1..255. Example: weight 0.01 and value 9 give
            // 7200 / 9 × 0.01 = 8.
            if (value > 0)
            {
                var number = MathExtensions.Round(7200/value*PulseWeight, 0);
                if (number > 255)
                {
                    number = 255;
                }
                if (number <= 0)
                {
                    number = 1;
                }
                regValue = (byte)number;
            }
            else
            {
                regValue = 0xFF;
            }
            return regValue;
        }


        protected override byte[] OnEncode(decimal value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
            }

            byte regValue = CalculateRegValue(value);
            return new[] { regValue };
        }

    }
}
