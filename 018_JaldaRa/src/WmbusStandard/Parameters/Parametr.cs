/*
 * Splits a raw byte stream of wireless M-Bus data records into Parametr objects and turns each
 * record's payload into a .NET value. DekodujParametry drives a loop: DekodujParametr reads the
 * DIF with its extension bytes, then the VIF with its extensions, and checks that the payload fits
 * in the remaining bytes. The constructor then copies the payload, works out the record's total
 * length and decodes the value. The caller then uses that length to cut the record off the front
 * of the stream. VariableLength decodes payloads whose size is set by their own leading LVAR byte.
 */
namespace WmbusStandard.Parameters
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One decoded data record: its data and value information blocks, its payload bytes, the
    /// decoded value and the number of stream bytes the record used.
    /// </summary>
    public class Parametr
    {
        public DIB DIB { get; private set; }

        public VIB VIB { get; private set; }

        /// <summary>
        /// Holds exactly DIB.DataField.Rozmiar bytes, cut from the front of the remaining stream
        /// passed to the constructor.
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// A decimal for numeric fields, a string for ASCII variable-length fields, the results of
        /// the DataTypes and TypeJ calls for dates, or null when nothing could be decoded.
        /// </summary>
        public object DataValue { get; private set; }

        /// <summary>
        /// Counts the DIF byte, the VIF byte, both extension arrays and the payload, so the caller
        /// can skip exactly this record.
        /// </summary>
        public int ParamLength { get; private set; }

        /// <summary>
        /// data is everything after the VIF extensions; only the first Rozmiar bytes belong to this
        /// record, and the rest are the following records.
        /// </summary>
        public Parametr(byte DIF, byte[] DIFE, byte VIF, byte[] VIFE, byte[] data)
        {
            DIB = new DIB(DIF, DIFE, data);
            VIB = new VIB(VIF, VIFE);
            Data = new byte[DIB.DataField.Rozmiar];
            Array.Copy(data, 0, Data, 0, Data.Length);
            // SetLength needs Data filled, so it runs after the copy, and DecodeValue needs both
            // the DIB and the VIB.
            SetLength();
            DecodeValue();
        }

        private void SetLength()
        {
            // Starts at 2 for the DIF and VIF bytes. For example, one DIFE, no VIFE and 4 data
            // bytes give 2 + 1 + 0 + 4 = 7.
            ParamLength = 2;
            if (DIB.DIFE != null) ParamLength += DIB.DIFE.Length;
            if (VIB != null && VIB.VIFE != null) ParamLength += VIB.VIFE.Length;
            if (Data != null) ParamLength += Data.Length;
        }

        private void DecodeValue()
        {
            try
            {
                // Date and time VIF codes are checked before the generic switch, because the same
                // DIF field sizes would otherwise decode as plain integers.
                if (VIB.VIF_CODE == VIF_CODES.VIF_DATE_TYPE_G)
                {
                    DataValue = DataTypes.TypeG(Data);
                    return;
                }
                // Only 24-, 32- and 48-bit fields get a date decoding here; a type F VIF with any
                // other field size falls through to the integer switch below.
                if (VIB.VIF_CODE == VIF_CODES.VIF_TIME_AND_DATE_TYPE_F)
                {
                    switch (DIB.DataField.Typ)
                    {
                        case DataFields.DIF_24_BIT_INTEGER:
                            DataValue = new AT.Communication.Protocols.Wmbus.Parameters.Data.TypeJ(Data).Value;
                            return;
                        case DataFields.DIF_32_BIT_INTEGER:
                            DataValue = DataTypes.TypeF(Data);
                            return;
                        case DataFields.DIF_48_BIT_INTEGER:
                            DataValue = DataTypes.TypeI(Data);
                            return;
                    }
                }

                switch (DIB.DataField.Typ)
                {
                    case DataFields.DIF_NO_DATA:
                        DataValue = null;
                        break;
                    case DataFields.DIF_8_BIT_INTEGER:
                        DataValue = (decimal)(sbyte)Data[0];
                        break;
                    case DataFields.DIF_16_BIT_INTEGER:
                        DataValue = (decimal)BitConverter.ToInt16(Data, 0);
                        break;
                    case DataFields.DIF_24_BIT_INTEGER:
                        DataValue = (decimal)Convert_DIF_24_BIT_INTEGER();
                        break;
                    case DataFields.DIF_32_BIT_INTEGER:
                        DataValue = (decimal)BitConverter.ToInt32(Data, 0);
                        break;
                    case DataFields.DIF_32_BIT_REAL:
                        // NaN, infinity or a reading beyond the decimal range has no decimal value.
                        float real = BitConverter.ToSingle(Data, 0);
                        DataValue = Math.Abs(real) < 7.9e28f ? (object)(decimal)real : null;
                        break;
                    case DataFields.DIF_48_BIT_INTEGER:
                        DataValue = (decimal)Convert_DIF_48_BIT_INTEGER();
                        break;
                    case DataFields.DIF_64_BIT_INTEGER:
                        DataValue = (decimal)BitConverter.ToInt64(Data, 0);
                        break;
                    case DataFields.DIF_2_DIGIT_BCD:
                        DataValue = (decimal)BCDBytesArrToUInt32(Data);
                        break;
                    case DataFields.DIF_4_DIGIT_BCD:
                        DataValue = (decimal)BCDBytesArrToUInt32(Data);
                        break;
                    case DataFields.DIF_6_DIGIT_BCD:
                        DataValue = (decimal)BCDBytesArrToUInt32(Data);
                        break;
                    case DataFields.DIF_8_DIGIT_BCD:
                        DataValue = (decimal)BCDBytesArrToUInt32(Data);
                        break;
                    case DataFields.DIF_VARIABLE_LENGTH:
                        DataValue = VariableLength.DecodeBytes(Data);
                        break;
                    case DataFields.DIF_12_DIGIT_BCD:
                        DataValue = (decimal)BCDBytesArrToUInt64(Data);
                        break;
                    // Special-function fields are left undecoded, so DataValue stays null.
                    case DataFields.DIF_SPECIAL_FUNCTION:
                        break;
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Array.Resize allocates a new 4-byte array, so Data keeps its 3 bytes. The top byte is
        /// filled from the sign bit of byte 2, so {0xFF,0xFF,0xFF} becomes -1 and {0x01,0x00,0x00}
        /// becomes 1.
        /// </summary>
        private int Convert_DIF_24_BIT_INTEGER()
        {
            byte[] arr = Data;
            Array.Resize(ref arr, 4);
            arr[3] = (byte)((arr[2] & 0x80) > 0 ? 0xFF : 0x00);
            return BitConverter.ToInt32(arr, 0);
        }

        /// <summary>
        /// Sign-extends a 6-byte little-endian value to 8 bytes in a resized copy. Bit 7 of byte 5
        /// fills bytes 6 and 7.
        /// </summary>
        private long Convert_DIF_48_BIT_INTEGER()
        {
            byte[] arr = Data;
            Array.Resize(ref arr, 8);
            arr[6] = (byte)((arr[5] & 0x80) > 0 ? 0xFF : 0x00);
            arr[7] = (byte)((arr[5] & 0x80) > 0 ? 0xFF : 0x00);
            return BitConverter.ToInt64(arr, 0);
        }

        /// <summary>
        /// The bytes are read from last to first, high nibble before low nibble, since the least
        /// significant byte comes first. For example, {0x34, 0x12} gives 1, 12, 123 and then 1234.
        /// </summary>
        private uint BCDBytesArrToUInt32(byte[] arr)
        {
            uint val = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                byte b = arr[arr.Length - 1 - i];
                int a1 = (b) & 0x0F;//mlodszy
                int a2 = b >> 4;
                val *= 10;
                val += (uint)a2;
                val *= 10;
                val += (uint)a1;
            }
            return val;
        }

        /// <summary>
        /// Same BCD walk as the 32-bit version, but with a ulong, so 12 digits fit without
        /// overflow.
        /// </summary>
        private ulong BCDBytesArrToUInt64(byte[] arr)
        {
            ulong val = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                byte b = arr[arr.Length - 1 - i];
                int a1 = (b) & 0x0F;//mlodszy
                int a2 = b >> 4;
                val *= 10;
                val += (uint)a2;
                val *= 10;
                val += (uint)a1;
            }
            return val;
        }

        /// <summary>
        /// Returns null if fewer than 2 bytes are left, if either header chain runs past the end,
        /// or if the declared payload size is negative or larger than what remains.
        /// </summary>
        private static Parametr DekodujParametr(byte[] dane)
        {
            if (dane != null && dane.Length >= 2)
            {
                byte DIF = 0;
                byte VIF = 0;
                byte[] DIFE = null;
                byte[] VIFE = null;

                dane = DekodujDify(dane, ref DIF, ref DIFE);
                if (dane == null)
                    return null;

                dane = DekodujVify(dane, ref VIF, ref VIFE);
                if (dane == null)
                    return null;

                // This DIB is built only to read the field size before the bounds check, so the
                // constructor never copies past the end of dane.
                DIB dib = new DIB(DIF, DIFE, dane);
                if (dib.DataField.Rozmiar < 0 || dib.DataField.Rozmiar > dane.Length)
                    return null;

                return new Parametr(DIF, DIFE, VIF, VIFE, dane);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Bit 0x80 of each byte means another extension byte follows. For example, {0x84, 0x01,
        /// 0x13} gives DIF 0x84 and DIFE {0x01}, and returns the bytes from index 2.
        /// </summary>
        private static byte[] DekodujDify(byte[] dane, ref byte DIF, ref byte[] DIFE)
        {
            if (dane != null && dane.Length >= 1)
            {
                DIF = dane[0];
                List<byte> lista = new List<byte>();
                int index = 0;
                for (index = 0; (dane[index] & 0x80) > 0; index++)
                {
                    if (dane.Length > index + 1)
                    {
                        lista.Add(dane[index + 1]);
                    }
                    else
                    {
                        // The chain asks for another byte but the input has ended, so the caller
                        // treats the record as invalid.
                        return null;
                    }
                }
                DIFE = lista.ToArray();

                int from = DIFE.Length + 1;
                byte[] value = new byte[dane.Length - from];
                Array.Copy(dane, from, value, 0, value.Length);
                return value;
            }
            return null;
        }

        /// <summary>
        /// Same extension-bit walk as DekodujDify, applied to the VIF and its VIFE chain; it
        /// returns the bytes after the last VIFE, where the payload starts.
        /// </summary>
        private static byte[] DekodujVify(byte[] dane, ref byte VIF, ref byte[] VIFE)
        {
            if (dane != null && dane.Length >= 1)
            {
                VIF = dane[0];
                List<byte> lista = new List<byte>();
                int index = 0;
                for (index = 0; (dane[index] & 0x80) > 0; index++)
                {
                    if (dane.Length > index + 1)
                    {
                        lista.Add(dane[index + 1]);
                    }
                    else
                    {
                        return null;
                    }
                }
                VIFE = lista.ToArray();

                int from = VIFE.Length + 1;
                byte[] value = new byte[dane.Length - from];
                Array.Copy(dane, from, value, 0, value.Length);
                return value;
            }
            return null;
        }

        /// <summary>
        /// The list is cleared first, so on a false return it holds only the records decoded before
        /// the failure. A null stream also returns false.
        /// </summary>
        public static bool DekodujParametry(byte[] dane, ref List<Parametr> listaParametrów)
        {
            listaParametrów.Clear();

            if (dane != null)
            {
                // Stops once fewer than 2 bytes remain; a single trailing byte is dropped and the
                // method still returns true.
                while (dane.Length >= 2)
                {
                    Parametr p = DekodujParametr(dane);
                    if (p != null)
                    {
                        listaParametrów.Add(p);
                        // Each pass cuts the whole record off the front, so the next
                        // DekodujParametr call starts at the next DIF.
                        byte[] arr = new byte[dane.Length - p.ParamLength];
                        Array.Copy(dane, p.ParamLength, arr, 0, arr.Length);
                        dane = arr;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The high range of the LVAR byte picks the encoding and its offset within that range gives
    /// the payload length: 0x05 is 5 ASCII bytes, 0xC3 is 3 positive BCD bytes.
    /// </summary>
    class VariableLength
    {
        internal enum VariableLengthTypes
        {
            LVAR_ASCI = 0x00,
            LVAR_POSITIVE_BCD = 0x01,
            LVAR_NEGATIVE_BCD = 0x02,
            LVAR_BINARY_NUMBER = 0x03,
            LVAR_FLOATING_POINT_IEEE_754 = 0x04,
        }

        /// <summary>
        /// Adds 1 for the LVAR byte itself, so ASCII LVAR 0x05 gives 6.
        /// </summary>
        public static int GetLength(byte[] data)
        {
            byte LVAR = data[0];
            return GetDataLength(GetVariableLengthType(LVAR), LVAR) + 1;
        }

        /// <summary>
        /// Returns null when the byte count after LVAR does not match what LVAR declares. Every
        /// type but ASCII also ends in null.
        /// </summary>
        public static object DecodeBytes(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                byte LVAR = data[0];

                var type = GetVariableLengthType(LVAR);

                if (!CheckDataLength(type, LVAR, data.Length - 1)) return null;

                byte[] value = new byte[data.Length - 1];
                Array.Copy(data, 1, value, 0, value.Length);
                switch (type)
                {
                    case VariableLengthTypes.LVAR_POSITIVE_BCD:
                        break;
                    case VariableLengthTypes.LVAR_NEGATIVE_BCD:
                        break;
                    case VariableLengthTypes.LVAR_BINARY_NUMBER:
                        break;
                    case VariableLengthTypes.LVAR_FLOATING_POINT_IEEE_754:
                        break;
                    case VariableLengthTypes.LVAR_ASCI:
                        // The characters are reversed before decoding: stored bytes 'C','B','A'
                        // become "ABC", and Trim then removes any padding whitespace.
                        Array.Reverse(value, 0, value.Length);
                        return System.Text.Encoding.ASCII.GetString(value, 0, value.Length).Trim();
                }
            }
            return null;
        }

        private static VariableLengthTypes GetVariableLengthType(byte LVAR)
        {
            if (LVAR <= 0xBF)
            {
                return VariableLengthTypes.LVAR_ASCI;
            }
            else if (LVAR >= 0xC0 && LVAR <= 0xCF)
            {
                return VariableLengthTypes.LVAR_POSITIVE_BCD;
            }
            else if (LVAR >= 0xD0 && LVAR <= 0xDF)
            {
                return VariableLengthTypes.LVAR_NEGATIVE_BCD;
            }
            else if (LVAR >= 0xE0 && LVAR <= 0xEF)
            {
                return VariableLengthTypes.LVAR_BINARY_NUMBER;
            }
            else if (LVAR >= 0xF0 && LVAR <= 0xFA)
            {
                return VariableLengthTypes.LVAR_FLOATING_POINT_IEEE_754;
            }
            // LVAR values from 0xFB to 0xFF match no range, so this exception propagates out of
            // GetLength and DecodeBytes.
            throw new ArgumentOutOfRangeException("LVAR");
        }

        private static bool CheckDataLength(VariableLengthTypes VariableLengthType, byte LVAR, int dataLength)
        {
            return GetDataLength(VariableLengthType, LVAR) == dataLength;
        }

        private static int GetDataLength(VariableLengthTypes VariableLengthType, byte LVAR)
        {
            switch (VariableLengthType)
            {
                case VariableLengthTypes.LVAR_ASCI:
                    return LVAR;
                case VariableLengthTypes.LVAR_POSITIVE_BCD:
                    return LVAR - 0xC0;
                case VariableLengthTypes.LVAR_NEGATIVE_BCD:
                    return LVAR - 0xD0;
                case VariableLengthTypes.LVAR_BINARY_NUMBER:
                    return LVAR - 0xE0;
                case VariableLengthTypes.LVAR_FLOATING_POINT_IEEE_754:
                    return LVAR - 0xF0;
            }
            return 0;
        }
    }
}
