/*
 * Writable one-byte register 9 that stores a threshold as a multiple of 360 pulses: value = 360 ×
 * register × pulse weight. Decode and encode go through CalculateValue and CalculateRegValue. The
 * range properties reuse CalculateValue for registers 1 and 255, so every bound depends on
 * PulseWeight.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ThresholdMax : Register<decimal>
    {
        public virtual decimal DefaultValue
        {
            get { return MinValue; }
        }

        public decimal MaxValue
        {
            get { return CalculateValue(255); }
        }

        public decimal MinValue
        {
            get { return CalculateValue(1); }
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
                return 9;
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

        public ThresholdMax(decimal pulseWeight)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        /// <summary>
        /// Leaves PulseWeight at zero, so all bounds and decoded values are zero until a derived
        /// type sets or overrides it.
        /// </summary>
        protected ThresholdMax()
        {
        }

        protected override decimal OnDecode(byte[] data)
        {
            return CalculateValue(data[0]);
        }

        protected virtual decimal CalculateValue(byte regValue)
        {
            // A register of 0 is read as 1, so the smallest decoded value equals MinValue.
            // Example: pulse weight 0.001 gives 0.36 for register 1 and 91.8 for register 255.
            if (regValue == 0)
            {
                regValue = 1;
            }
            return MathExtensions.Round((360*regValue)*PulseWeight, 3);
        }

        protected virtual byte CalculateRegValue(decimal value)
        {
            // Rounds to the nearest register step and clamps to 0..255. With weight 0.001, a value
            // of 1.8 gives 5.
            decimal rawValue = MathExtensions.Round(value/PulseWeight/360, 0);
            if (rawValue>255)
            {
                rawValue = 255;
            }
            else if (rawValue<0)
            {
                rawValue = 0;
            }
            return (byte)rawValue;
        }


        protected override byte[] OnEncode(decimal value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
            }

            var regValue = CalculateRegValue(value);
            var encodedValue = (decimal)regValue;
            return new[] { (byte)encodedValue };
        }

    }
}
