/*
 * Read-only three-byte register 48 holding three voltage levels, one byte each. The bytes are
 * scaled by 21.10 and reported as three instant-read parameters in volts.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Voltages : Register<decimal[]>
    {
        private static readonly decimal Multiplier = (decimal)21.10;
        public override byte Length
        {
            get
            {
                return 3;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 48;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected override decimal[] OnDecode(byte[] data)
        {
            // Each byte is divided by the multiplier and rounded to two places. Example: 74 /
            // 21.10 ≈ 3.507, reported as 3.51.
            return new[]{
                MathExtensions.Round(data[0] / Multiplier, 2),
                MathExtensions.Round(data[1] / Multiplier, 2),
                MathExtensions.Round(data[2] / Multiplier, 2)
            };
        }

        protected override byte[] OnEncode(decimal[] value)
        {
            // The decimal-to-byte cast drops the fraction, so 3.51 × 21.10 = 74.061 becomes 74,
            // and a product above 255 throws OverflowException.
            return new[]
            {
                (byte)(value[0] * Multiplier),
                (byte)(value[1] * Multiplier),
                (byte)(value[2] * Multiplier),
            };
        }

        public override ParameterBase[] GetParameters()
        {
            // Expects Value to hold at least three elements, one per voltage level.
            return new[]
            {
                new Numeric(Types.VoltageLevel1, Value[0], null, Units.V, null),
                new Numeric(Types.VoltageLevel2, Value[1], null, Units.V, null),
                new Numeric(Types.VoltageLevel3, Value[2], null, Units.V, null)
            };
        }

        internal override bool HasInstantReadParameters { get { return true; } }
    }
}
