/*
 * Converts between decimals and packed BCD bytes. Digits are stored two per byte, least
 * significant byte first, and a high nibble of 15 in the top byte marks a negative value. Decode
 * and Encode take a byte length, either given directly or derived from a BCD data field code by
 * GetLenght. Two flags, Error and Invalid, record bad digits found while decoding, and Encode
 * checks them before the value.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    public class TypeA : DecimalTypeBase
    {
        protected TypeA(TypeBase value)
            : base(value)
        {
        }
        public TypeA(Decimal? value)
            : base(value)
        {
        }

        public TypeA(byte[] data, DataFieldTypes dataField)
        {
            Decode(data, dataField);
        }

        public TypeA(byte[] data, int length)
        {
            Decode(data, length);
        }

        /// <summary>
        /// Decode sets this when a nibble of 15 appears below the top byte. Decode never clears it,
        /// and while it is set Encode emits the error pattern.
        /// </summary>
        private Boolean _error;
        public Boolean Error
        {
            get
            {
                return _error;
            }
            set { _error = value; }
        }

        /// <summary>
        /// Decode sets this on a nibble of 10 to 14 and never clears it.
        /// </summary>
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

            var index = length - 1; // e.g. [0, 0, 34, 1] First= 4-1= 3
            var bByte = data[index];
            // The top byte is read first because it holds the most significant digits. Its high
            // nibble 15 is a minus sign, not a digit.
            var l = bByte & 0xf;
            var h = bByte >> 4;
            // A low nibble of 10 to 14 in the top byte marks the value invalid and returns with
            // Value left as it was.
            if (l >= 10 && l <= 14) { _invalid = true; return; }
            var n = h == 15;
            // Example: [0x34, 0x12] with length 2 gives 12 from the top byte, then 123 and 1234
            // from the next byte. [0x34, 0xF2] gives -234.
            var result = (Decimal)((n ? 0 : h) * 10 + l);
            index--;
            for (; index >= 0; index--)
            {
                bByte = data[index];
                l = bByte & 0xf;
                h = bByte >> 4;
                // In lower bytes, a 10 to 14 in either nibble invalidates and clears Value. A 15
                // sets Error and stops, leaving Value untouched.
                if (l >= 10 && l <= 14 || h >= 10 && h <= 14) { _invalid = true; Value = null; return; }
                if (l == 15 || h == 15) { _error = true; return; }
                // Each lower byte appends two digits, high nibble first.
                result = result * 10 + h;
                result = result * 10 + l;
            }
            Value = (n) ? -result : result;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataField"></param>
        public byte[] Encode(DataFieldTypes dataField)
        {
            var length = GetLenght(dataField);
            return Encode(length);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="length"></param>
        public byte[] Encode(int length)
        {
            const int plusSign = 0xf0;
            const int minusSign = -1;
            const int division = 10;
            const decimal Zero = 0;

            // The error state is checked before invalid or null, so it takes precedence.
            if (_error) { return EncodeError(length); }
            if (Value == null || _invalid) { return EncodeInvalid(length); }
            var data = new byte[length];
            decimal val = Value.Value;

            var negative = val < Zero;
            var index = 0;
            if (negative) { val *= minusSign; }
            // Each pass takes the two lowest digits. Decimal division is exact, so the byte casts
            // truncate. For 1234: b=4, val=123.4, a=3, data[0]=0x34, then data[1]=0x12. Fractions
            // are dropped, zero gives all-zero bytes, and needing more than 2*length digits throws
            // IndexOutOfRangeException.
            while (val >= 1)
            {
                var b = (byte)(val % division);
                val /= division;
                var a = (byte)(val % division);
                val /= division;
                data[index] = (byte)((a << 4) | b);
                index++;
            }
            // The sign goes into the high nibble of the top byte, where Decode reads it as minus.
            if (negative) { data[length - 1] |= plusSign; }
            return data;
        }

        protected byte[] EncodeError(int length)
        {
            var data = new Byte[length];
            data.Fill(0, data.Length - 1, 0xff);
            return data;
        }

        protected byte[] EncodeInvalid(int length)
        {
            var data = new Byte[length];
            data.Fill(0, data.Length, 0xae);
            return data;
        }

        /// <summary>
        /// 
        /// </summary>
        private int GetLenght(DataFieldTypes dataField)
        {
            // Maps each BCD data field code to its byte count at two digits per byte, e.g. 12
            // digits to 6 bytes. Any other code throws.
            switch (dataField)
            {
                case DataFieldTypes.DIF_2_DIGIT_BCD:
                    return 1;
                case DataFieldTypes.DIF_4_DIGIT_BCD:
                    return 2;
                case DataFieldTypes.DIF_6_DIGIT_BCD:
                    return 3;
                case DataFieldTypes.DIF_8_DIGIT_BCD:
                    return 4;
                case DataFieldTypes.DIF_12_DIGIT_BCD:
                    return 6;
                default:
                    throw new ArgumentOutOfRangeException("dataField");
            }
        }

        public static implicit operator Decimal?(TypeA d)
        {
            return d.Value;
        }
        /// <summary>
        /// Implicit conversion, so a decimal or null can be assigned wherever a TypeA is expected.
        /// </summary>
        public static implicit operator TypeA(Decimal? d)
        {
            return new TypeA(d);
        }
    }
}
