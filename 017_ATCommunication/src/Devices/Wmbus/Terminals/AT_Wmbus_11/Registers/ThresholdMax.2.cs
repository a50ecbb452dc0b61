/*
 * Converts a threshold to and from a one-byte register in which one step equals 15 pulse weights.
 * Encoding scales, rounds and clamps to 1..255, and decoding multiplies back and rounds to three
 * decimal places.
 */
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    public class ThresholdMax : AT_Wmbus_08.Registers.ThresholdMax
    {
        public const byte MinRegValue = 1;
        public const byte MaxRegValue = 255;

        public override decimal DefaultValue
        {
            get { return MinValue; }
        }

        public ThresholdMax(decimal pulseWeight)
            : base(pulseWeight)
        {
        }

        protected ThresholdMax()
        { }

        protected override byte CalculateRegValue(decimal value)
        {
            // This is the same as value / (15 * PulseWeight); for example, 3 with weight 0.01
            // gives 300 / 3600 * 240 = 20.
            var regValue = ((value/PulseWeight)/3600)*240;
            regValue = MathExtensions.Round(regValue, 0);

            if (regValue > MaxRegValue)
                regValue = MaxRegValue;
            // Zero or negative input ends at 1, so the register never holds 0.
            if (regValue < 1)
                regValue = 1;

            return (byte) regValue;
        }

        protected override decimal CalculateValue(byte regValue)
        {
            // A register of 0 is read as 1, matching the encoder's lowest output.
            if (regValue < MinRegValue)
                regValue = MinRegValue;

            return MathExtensions.Round(15 * regValue * PulseWeight, 3);
        }
    }
}
