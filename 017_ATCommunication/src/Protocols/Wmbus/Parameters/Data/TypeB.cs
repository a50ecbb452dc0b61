using System;
using Apt.Utils.Conversion;
using System.Text;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    /// <summary>
    /// Converts between decimals and signed two's-complement integers of 1, 2, 3, 4, 6 or 8 bytes.
    /// The code treats the last byte as most significant: the sign is read from it, and 3- and
    /// 6-byte values are taken from the front of 4- and 8-byte conversions. A top byte of 0x80
    /// followed by all-zero lower bytes is reserved as the invalid marker. EncodeInvalid writes
    /// that pattern and isInvalid detects it.
    /// </summary>
    public class TypeB : DecimalTypeBase
    {
        protected TypeB(TypeBase value)
            : base(value)
        {
        }

        public TypeB(Decimal? value)
            : base(value)
        {
        }

        public TypeB(byte[] data, DataFieldTypes dataField)
        {
            Decode(data, dataField);
        }

        private Boolean _invalid;
        public override Boolean Invalid
        {
            get
            {
                return _invalid;
            }
            set { _invalid = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataField"></param>
        public void Decode(byte[] data, DataFieldTypes dataField)
        {
            var length = GetLenght(dataField);
            Decode(data, length);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        public void Decode(byte[] data, int length)
        {
            // The sign is read before the invalid check so the 3- and 6-byte cases can
            // sign-extend.
            var negative = (data[length - 1] & 0x80) > 0;
            // Because of this marker, the most negative value of each width (e.g. -128 for one
            // byte) reads back as invalid rather than as a number.
            if (isInvalid(data, length)) { _invalid = true; Value = null; return; }
            switch (length)
            {
                // The sbyte cast makes 0xFF read as -1, not 255.
                case 1: Value = (sbyte)data[0]; return;
                case 2: Value = BitConverterExtension.ToInt16(data, 0, true); return;
                // Widens to 4 bytes by padding with the sign byte. For example, [0xFF, 0xFF, 0xFF]
                // becomes -1 and [0x01, 0x00, 0x00] becomes 1.
                case 3: Value = BitConverterExtension.ToInt32(data.Resize(4, (Byte)(negative ? 0xff : 0x00)), 0, true); return;
                case 4: Value = BitConverterExtension.ToInt32(data, 0, true); return;
                case 6: Value = BitConverterExtension.ToInt64(data.Resize(8, (Byte)(negative ? 0xff : 0x00)), 0, true); return;
                case 8: Value = BitConverterExtension.ToInt64(data, 0, true); return;
                default:
                    throw new ArgumentOutOfRangeException("length");
            }
        }

        public byte[] Encode(DataFieldTypes dataField)
        {
            var length = GetLenght(dataField);
            return Encode(length);
        }

        public byte[] Encode(int length)
        {
            // A null value and an invalid flag encode the same way.
            if (Value == null || _invalid)
            {
                return EncodeInvalid(length);
            }
            decimal val = Value.Value;
            switch (length)
            {
                case 1:
                    // Range checks run before conversion, and Convert then rounds any fraction to
                    // the nearest integer, ties to even. For example, 2.5 becomes 2.
                    if (val > 0x7f || val < -0x80) { throw new ArgumentOutOfRangeException(); }
                    return new byte[] { unchecked((Byte)Convert.ToSByte(val)) };
                case 2:
                    if (val > 0x7fffL || val < -0x8000) { throw new ArgumentOutOfRangeException(); }
                    return BitConverterExtension.GetBytes(Convert.ToInt16(val), true);
                case 3:
                    if (val > 0x7fffff || val < -0x800000) { throw new ArgumentOutOfRangeException(); }
                    // Uses the first three bytes of the 4-byte form. For example, -2 gives FE FF
                    // FF FF and is cut to FE FF FF, which Decode sign-extends back to -2.
                    return BitConverterExtension.GetBytes(Convert.ToInt32(this.Value), true).GetSubArray(0, 3);
                case 4:
                    if (val > int.MaxValue || val < int.MinValue) { throw new ArgumentOutOfRangeException(); }
                    return BitConverterExtension.GetBytes(Convert.ToInt32(val), true);
                case 6:
                    if (val > 0x7fffffffffffL || val < -0x800000000000) { throw new ArgumentOutOfRangeException(); }
                    return BitConverterExtension.GetBytes(Convert.ToInt64(this.Value), true).GetSubArray(0, 6);
                case 8:
                    if (val > long.MaxValue || val < long.MinValue) { throw new ArgumentOutOfRangeException(); }
                    return BitConverterExtension.GetBytes(Convert.ToInt64(val), true);
                default:
                    throw new ArgumentOutOfRangeException("length");
            }
        }

        /// <summary>
        /// All bytes are zero except 0x80 in the top byte, the exact pattern isInvalid looks for.
        /// </summary>
        protected byte[] EncodeInvalid(int length)
        {
            var data = new Byte[length];
            data[length - 1] = 0x80;
            return data;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataField"></param>
        /// <returns></returns>
        private int GetLenght(DataFieldTypes dataField)
        {
            // Maps integer data field codes to byte counts. Any other code throws.
            switch (dataField)
            {
                case DataFieldTypes.DIF_8_BIT_INTEGER:
                    return 1;
                case DataFieldTypes.DIF_16_BIT_INTEGER:
                    return 2;
                case DataFieldTypes.DIF_24_BIT_INTEGER:
                    return 3;
                case DataFieldTypes.DIF_32_BIT_INTEGER:
                    return 4;
                case DataFieldTypes.DIF_48_BIT_INTEGER:
                    return 6;
                case DataFieldTypes.DIF_64_BIT_INTEGER:
                    return 8;
                default:
                    throw new ArgumentOutOfRangeException("dataField");
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private Boolean isInvalid(byte[] data, int length)
        {
            // The top byte must be exactly 0x80 and every lower byte 0x00. Any other byte makes it
            // a number.
            var i = length - 1;
            if (data[i] != 0x80) { return false; }
            for (int x = 0; x < i; x++)
                if (data[x] != 0x00) { return false; }
            return true;
        }

        /// <summary>
        /// Throws InvalidOperationException when Value is null.
        /// </summary>
        public static implicit operator decimal(TypeB d)
        {
            return d.Value.Value;
        }
    }
}
