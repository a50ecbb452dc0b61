/*
 * Converts between decimals and unsigned integers of 1, 2, 3, 4, 6 or 8 bytes, with the last byte
 * as most significant, as in TypeB. A field made entirely of 0xFF bytes is the invalid marker, so
 * the largest value of each width reads back as invalid.
 */
using System;
using System.Text;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeC : DecimalTypeBase
    {
        protected TypeC(TypeBase value)
            : base(value)
        {
        }

        public TypeC(Decimal? value)
            : base(value)
        {
        }

        public TypeC(byte[] data, DataFieldTypes dataField)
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
            // The all-0xFF check comes first, so length 0 passes it and is marked invalid instead
            // of reaching the throwing default case.
            if (isInvalid(data, length)) { _invalid = true; Value = null; return; }
            switch (length)
            {
                // A single byte is already unsigned, e.g. 0xFF would be 255, though that pattern
                // is caught above as invalid.
                case 1: Value = data[0]; return;
                case 2: Value = BitConverterExtension.ToUInt16(data, 0, true); return;
                // Widens the 3 bytes to 4 with Resize and reads them as unsigned. The 6-byte case
                // widens to 8 the same way.
                case 3: Value = BitConverterExtension.ToUInt32(data.Resize(4), 0, true); return;
                case 4: Value = BitConverterExtension.ToUInt32(data, 0, true); return;
                case 6: Value = BitConverterExtension.ToUInt64(data.Resize(8), 0, true); return;
                case 8: Value = BitConverterExtension.ToUInt64(data, 0, true); return;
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
            // A null value and an invalid flag both encode as all 0xFF.
            if (Value == null || _invalid) { return EncodeInvalid(length); }
            decimal val = Value.Value;
            switch (length)
            {
                case 1:
                    // Negative values are rejected. Convert then rounds fractions to the nearest
                    // integer, ties to even.
                    if (val > 0xff || val < 0) { throw new ArgumentOutOfRangeException(); }
                    return new byte[] { Convert.ToByte(Value.Value) };
                case 2:
                    if (val > 0xffff || val < 0) { throw new ArgumentOutOfRangeException(); }
                    // The unsigned result is reinterpreted as signed only to use the signed
                    // GetBytes overload. For example, 65535 becomes -1 and then FF FF, which
                    // decodes as invalid.
                    return BitConverterExtension.GetBytes(unchecked((short)Convert.ToUInt16(Value)), true);
                case 3:
                    if (val > 0x1000000 || val < 0) { throw new ArgumentOutOfRangeException(); }
                    // Takes the first three bytes of the 4-byte form. For example, 0x123456 gives
                    // 56 34 12.
                    return BitConverterExtension.GetBytes(Convert.ToInt32(this.Value), true).GetSubArray(0, 3);
                case 4:
                    if (val > uint.MaxValue || val < 0) { throw new ArgumentOutOfRangeException(); }
                    return BitConverterExtension.GetBytes(unchecked((int)Convert.ToUInt32(Value)), true);
                case 6:
                    if (val > 0x1000000000000 || val < 0) { throw new ArgumentOutOfRangeException(); }
                    return BitConverterExtension.GetBytes(Convert.ToInt64(this.Value), true).GetSubArray(0, 6);
                case 8:
                    if (val > ulong.MaxValue || val < 0) { throw new ArgumentOutOfRangeException(); }
                    return BitConverterExtension.GetBytes(unchecked((long)Convert.ToUInt64(val)), true);
                default:
                    throw new ArgumentOutOfRangeException("length");
            }
        }

        /// <summary>
        /// Fills every byte with 0xFF, the pattern isInvalid recognises.
        /// </summary>
        protected byte[] EncodeInvalid(int length)
        {
            var data = new Byte[length];
            data.Fill(0, length, 0xff);
            return data;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataField"></param>
        /// <returns></returns>
        private int GetLenght(DataFieldTypes dataField)
        {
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
            // Any byte other than 0xFF means a real number.
            for (int x = 0; x < length; x++)
                if (data[x] != 0xff) { return false; }
            return true;
        }

        public static implicit operator Decimal?(TypeC d)
        {
            return d.Value;
        }
        public static implicit operator TypeC(Decimal? d)
        {
            return new TypeC(d);
        }
    }
}
