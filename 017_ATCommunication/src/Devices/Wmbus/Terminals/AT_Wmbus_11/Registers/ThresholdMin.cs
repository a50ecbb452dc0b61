/*
 * Maps a threshold to a one-byte register that is inversely proportional to it, 120 times the
 * pulse weight divided by the value, and back again, with the register clamped to 1..255.
 */
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    public class ThresholdMin : AT_Wmbus_08.Registers.ThresholdMin
    {

        public const byte MinRegValue = 1;
        public const byte MaxRegValue = 255;

        public ThresholdMin(decimal pulseWeight)
            : base(pulseWeight)
        {
        }

        protected ThresholdMin()
        { }

        protected override byte CalculateRegValue(decimal value)
        {
            // Zero or negative values skip the division and get 255, the register for the smallest
            // threshold.
            if (value > 0)
            {
                // For example, value 0.6 with weight 0.01 gives 120 / 0.6 = 200, and 200 * 0.01 =
                // 2.
                var regValue = (120 / value) * PulseWeight;
                regValue = MathExtensions.Round(regValue, 0);

                // Small thresholds give large quotients, so anything above 255 is capped there.
                if (regValue > MaxRegValue)
                    regValue = MaxRegValue;
                if (regValue < MinRegValue)
                    regValue = MinRegValue;

                return (byte)regValue;
            }

            return MaxRegValue;
        }

        protected override decimal CalculateValue(byte regValue)
        {
            // A zero register is read as 1, so the division below never divides by zero.
            if (regValue == 0)
                regValue = 1;

            return MathExtensions.Round(120m / regValue * PulseWeight, 3);
        }
    }
}
