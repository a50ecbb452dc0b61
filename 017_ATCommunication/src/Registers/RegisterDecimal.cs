/*
 * Decimal register bounded by the decimal with all 96 mantissa bits set and scale 0, which equals
 * decimal.MinValue and decimal.MaxValue.
 */
namespace AT.Communication.Registers
{
    public abstract class RegisterDecimal : RegisterBuildInType<decimal>
    {
        public override decimal MinValue
        {
            get { return new decimal(-1, -1, -1, true, 0); }
        }

        public override decimal MaxValue
        {
            get { return new decimal(-1, -1, -1, false, 0); }
        }
    }
}
