/*
 * Converts between a decimal and a 4-byte single-precision float field through the conversion
 * helpers, passing the same true flag in both directions.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeH
        : DecimalTypeBase
    {
        public TypeH(TypeBase value)
            : base(value)
        {
        }
        public TypeH(decimal? value)
            : base(value)
        {
        }

        public TypeH(byte[] data)
        {
            Decode(data);
        }

        public override bool Invalid { get; set; }

        public void Decode(byte[] data)
        {
            try
            {
                Value = (decimal)data.ToSingle(0, true);
            }
            catch (OverflowException)
            {
                // NaN, infinity or a reading beyond the decimal range has no decimal value.
                Value = null;
                Invalid = true;
            }
        }

        public byte[] Encode()
        {
            // A null value is written as four zero bytes, which decode as 0 rather than null; any
            // precision beyond a float's is lost.
            return !Value.HasValue ? new byte[4] : Convert.ToSingle(Value.Value).GetBytes(true);
        }
    }
}
