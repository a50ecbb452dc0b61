/*
 * Derives a data field's type from the low nibble of a DIF byte and the number of data bytes that
 * type occupies; fromInt offers the same nibble-to-type mapping for a plain integer.
 */
using System;

namespace WmbusStandard.Parameters

{
    public class DataField
    {
        public DataFields Typ { get; private set; }

        public int Rozmiar { get; private set; }

        public DataField(Byte DIF, byte[] dane)
        {
            // Only bits 0 to 3 of the DIF are kept, so for example 0x04 and 0x14 give the same
            // type.
            Typ = (DataFields)(DIF & 0x0F);
            switch (Typ)
            {
                // No-data, selection-for-readout and special-function codes carry no value bytes,
                // so their size is 0.
                case DataFields.DIF_NO_DATA: Rozmiar = 0; break;
                case DataFields.DIF_8_BIT_INTEGER: Rozmiar = 1; break;
                case DataFields.DIF_16_BIT_INTEGER: Rozmiar = 2; break;
                case DataFields.DIF_24_BIT_INTEGER: Rozmiar = 3; break;
                case DataFields.DIF_32_BIT_INTEGER: Rozmiar = 4; break;
                // The real and the 32-bit integer share a 4-byte size; only Typ tells them apart.
                case DataFields.DIF_32_BIT_REAL: Rozmiar = 4; break;
                case DataFields.DIF_48_BIT_INTEGER: Rozmiar = 6; break;
                case DataFields.DIF_64_BIT_INTEGER: Rozmiar = 8; break;
                case DataFields.DIF_SELECTION_FOR_READOUT: Rozmiar = 0; break;
                // BCD sizes are half the digit count, two digits per byte, the same packing
                // BCD.GetUInt32 and GetUInt64 read.
                case DataFields.DIF_2_DIGIT_BCD: Rozmiar = 1; break;
                case DataFields.DIF_4_DIGIT_BCD: Rozmiar = 2; break;
                case DataFields.DIF_6_DIGIT_BCD: Rozmiar = 3; break;
                case DataFields.DIF_8_DIGIT_BCD: Rozmiar = 4; break;
                // Only this case looks at the data bytes; the length comes from
                // VariableLength.GetLength.
                case DataFields.DIF_VARIABLE_LENGTH: Rozmiar = VariableLength.GetLength(dane); break;
                case DataFields.DIF_12_DIGIT_BCD: Rozmiar = 6; break;
                case DataFields.DIF_SPECIAL_FUNCTION: Rozmiar = 0; break;
                default: Rozmiar = 0; break;
            }
        }

        /// <summary>
        /// Returns just the type name, which DIB.ToString embeds.
        /// </summary>
        public override string ToString()
        {
            return this.Typ.ToString();
        }

        /// <summary>
        /// Converts data field bits to value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DataFields fromInt(int value)
        {
            // Input is not masked: any value outside 0 to 15, negative included, falls back to
            // DIF_NO_DATA.
            switch (value)
            {
                case 0: return DataFields.DIF_NO_DATA;
                case 1: return DataFields.DIF_8_BIT_INTEGER;
                case 2: return DataFields.DIF_16_BIT_INTEGER;
                case 3: return DataFields.DIF_24_BIT_INTEGER;
                case 4: return DataFields.DIF_32_BIT_INTEGER;
                case 5: return DataFields.DIF_32_BIT_REAL;
                case 6: return DataFields.DIF_48_BIT_INTEGER;
                case 7: return DataFields.DIF_64_BIT_INTEGER;
                case 8: return DataFields.DIF_SELECTION_FOR_READOUT;
                case 9: return DataFields.DIF_2_DIGIT_BCD;
                case 10: return DataFields.DIF_4_DIGIT_BCD;
                case 11: return DataFields.DIF_6_DIGIT_BCD;
                case 12: return DataFields.DIF_8_DIGIT_BCD;
                case 13: return DataFields.DIF_VARIABLE_LENGTH;
                case 14: return DataFields.DIF_12_DIGIT_BCD;
                case 15: return DataFields.DIF_SPECIAL_FUNCTION;
                default: return DataFields.DIF_NO_DATA;
            }
        }
    }
}
