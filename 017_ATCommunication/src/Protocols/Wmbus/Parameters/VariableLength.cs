/*
 * Encodes and decodes variable-length data fields, whose first byte (LVAR) carries both the kind
 * of data and its length. GetVariableLengthType sorts an LVAR into ASCII, positive or negative
 * BCD, or binary ranges. GetDataLength and GetLVarByte convert between an LVAR and a byte count.
 * EncodeData builds LVAR plus payload from a Parameter, updating its DataField.Lvar as it goes.
 * DecodeBytes checks the payload length against the LVAR before building a TypeCommon or TypeA.
 */
using System;
using System.Linq;
using System.Text;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus.Parameters.Data;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
    /// <summary>
    ///
    /// </summary>
    public class VariableLength
    {

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lvar"></param>
        /// <returns></returns>
        public static int GetLength(byte lvar)
        {
            // For example, 0xC3 is positive BCD with 3 bytes, and 0xF1 is binary with (241-236)*4
            // = 20 bytes.
            VariableLengthTypes vs = GetVariableLengthType(lvar);
            return GetDataLength(vs, lvar);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parameter"></param>
        public static byte[] EncodeData(Parameter parameter)
        {
            // A missing value produces no bytes at all, not even an LVAR.
            if (parameter.DataValue == null || parameter.DataValue.ObjectValue == null) { return ArrayExtension.Empty; }
            // VariableLengthType and Size are read with .Value, so both must be set on the data
            // field or this throws.
            var vlt = parameter.DIB.DataField.VariableLengthType.Value;
            int length = parameter.DIB.DataField.Size.Value;
            // Writes the LVAR back into the data field before encoding. The ASCII case recomputes
            // it after.
            parameter.DIB.DataField.Lvar = GetLVarByte(vlt, length);
            var lvar = new byte[] { parameter.DIB.DataField.Lvar.Value };
            byte[] value;
            switch (vlt)
            {
                case VariableLengthTypes.LVAR_ASCI:
                    // Pads with leading spaces to the configured length, then reverses so the last
                    // character is sent first. DecodeBytes reverses again to restore the order.
                    value = Encoding.UTF8.GetBytes(((string)parameter.DataValue.ObjectValue).PadLeft(length));
                    Array.Reverse(value, 0, value.Length);
                    // The LVAR is recomputed from the actual byte count, because UTF-8 characters
                    // can take several bytes and longer strings are not truncated.
                    parameter.DIB.DataField.Lvar = GetLVarByte(vlt, value.Length);
                    return new byte[] { parameter.DIB.DataField.Lvar.Value }.Merge(value);
                case VariableLengthTypes.LVAR_POSITIVE_BCD:
                    // The current value is converted through TypeBase's Decimal? conversion and
                    // replaced by a TypeA, which writes length BCD bytes.
                    var bPos = new Data.TypeA((Decimal?)parameter.DataValue);
                    parameter.DataValue = bPos;
                    value = bPos.Encode(length);
                    return lvar.Merge(value);
                case VariableLengthTypes.LVAR_NEGATIVE_BCD:
                    var bNeg = new Data.TypeA((Decimal?)parameter.DataValue);
                    parameter.DataValue = bNeg;
                    value = bNeg.Encode(length);
                    return lvar.Merge(value);
                case VariableLengthTypes.LVAR_BINARY_NUMBER_0_15:
                case VariableLengthTypes.LVAR_BINARY_NUMBER_16_32:
                case VariableLengthTypes.LVAR_BINARY_NUMBER_48B:
                case VariableLengthTypes.LVAR_BINARY_NUMBER_64B:
                    // The value must hold a byte array. It is appended as is, while the LVAR comes
                    // from Size, not from the array length.
                    value = (byte[])parameter.DataValue;
                    return lvar.Merge(value);
                default:
                    break;
            }
            return ArrayExtension.Empty;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static TypeBase DecodeBytes(byte[] data)
        {
            // Null or empty input yields null instead of throwing.
            if (data == null || data.Length == 0) { return null; }
            var lvar = data[0];
            var vlt = GetVariableLengthType(lvar);
            // The payload after the LVAR must match the length the LVAR implies exactly. For
            // example, [0xC2, 0x34, 0x12] passes with 2 bytes and decodes as BCD 1234.
            if (!CheckDataLength(vlt, lvar, data.Length - 1)) { return null; }
            byte[] value;
            switch (vlt)
            {
                case VariableLengthTypes.LVAR_ASCI:
                    value = new byte[data.Length - 1];
                    Array.Copy(data, 1, value, 0, value.Length);
                    // Undoes the reversal that EncodeData applies to ASCII text.
                    Array.Reverse(value, 0, value.Length);
                    return new TypeCommon(Encoding.UTF8.GetString(value, 0, value.Length));
                case VariableLengthTypes.LVAR_POSITIVE_BCD:
                    return new Data.TypeA(data.GetSubArray(1, data.Length - 1), data.Length - 1);
                case VariableLengthTypes.LVAR_NEGATIVE_BCD:
                    // The BCD digits are decoded as usual and then negated, with the LVAR range
                    // alone indicating the sign.
                    var tlvar = new Data.TypeA(data.GetSubArray(1, data.Length - 1), data.Length - 1);
                    if (tlvar.Value != null)
                    {
                        tlvar.Value = -tlvar.Value;
                    }
                    return tlvar;
                case VariableLengthTypes.LVAR_BINARY_NUMBER_0_15:
                case VariableLengthTypes.LVAR_BINARY_NUMBER_16_32:
                case VariableLengthTypes.LVAR_BINARY_NUMBER_48B:
                case VariableLengthTypes.LVAR_BINARY_NUMBER_64B:
                    // Binary payloads are handed back as a raw byte copy, with no numeric
                    // interpretation.
                    value = new byte[data.Length - 1];
                    Array.Copy(data, 1, value, 0, value.Length);
                    return new TypeCommon(value);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="lvar"></param>
        /// <returns></returns>
        public static VariableLengthTypes GetVariableLengthType(byte lvar)
        {
            // The gaps 202-207, 218-223 and 247-255 fall through to RESERVED.
            if (lvar <= 191) // 0 - 191
                return VariableLengthTypes.LVAR_ASCI;
            else
                if (lvar >= 192 && lvar <= (192 + 9)) // 192 - 201
                return VariableLengthTypes.LVAR_POSITIVE_BCD;
            else
                if (lvar >= (208) && lvar <= (208 + 9))  // 208 - 217
                return VariableLengthTypes.LVAR_NEGATIVE_BCD;
            else
                if (lvar >= 224 && lvar <= (224 + 15)) // 224 - 239
                return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15;
            else
                if (lvar >= (224 + 15 + 1) && lvar <= (224 + 15 + 1 + 4)) // 240 - 244
                return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32;
            else
                if (lvar == (224 + 15 + 1 + 4 + 1)) // 245
                return VariableLengthTypes.LVAR_BINARY_NUMBER_48B;
            else
                if (lvar == (224 + 15 + 1 + 4 + 1 + 1)) // 246
                return VariableLengthTypes.LVAR_BINARY_NUMBER_64B;
            // A RESERVED LVAR implies length 0, so DecodeBytes accepts only a lone LVAR byte for
            // it and then returns null.
            return VariableLengthTypes.RESERVED;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="variableLengthType"></param>
        /// <param name="lvar"></param>
        /// <param name="dataLength"></param>
        /// <returns></returns>
        static bool CheckDataLength(VariableLengthTypes variableLengthType, byte lvar, int dataLength)
        {
            int length = GetDataLength(variableLengthType, lvar);
            return length == dataLength;
        }

        static int GetDataLength(VariableLengthTypes variableLengthType, byte lvar)
        {
            switch (variableLengthType)
            {
                case VariableLengthTypes.LVAR_ASCI:
                    return lvar;
                case VariableLengthTypes.LVAR_POSITIVE_BCD:
                    return lvar - 0xC0;
                case VariableLengthTypes.LVAR_NEGATIVE_BCD:
                    return lvar - 0xD0;
                case VariableLengthTypes.LVAR_BINARY_NUMBER_0_15:
                    return lvar - 0xE0;
                case VariableLengthTypes.LVAR_BINARY_NUMBER_16_32:
                    // 0xEC is 236, so 240 gives 16 bytes and 244 gives 32, in steps of 4.
                    return (lvar - 0xEC) * 4;
                case VariableLengthTypes.LVAR_BINARY_NUMBER_48B:
                    return 6;
                case VariableLengthTypes.LVAR_BINARY_NUMBER_64B:
                    return 8;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Inverse of GetDataLength. For example, positive BCD of 3 bytes gives 0xC3. RESERVED
        /// gives 0, which reads back as empty ASCII.
        /// </summary>
        public static byte GetLVarByte(VariableLengthTypes variableLengthType, int dataLength)
        {
            switch (variableLengthType)
            {
                case VariableLengthTypes.LVAR_ASCI:
                    return (byte)dataLength;
                case VariableLengthTypes.LVAR_POSITIVE_BCD:
                    return (byte)(dataLength + 0xC0);
                case VariableLengthTypes.LVAR_NEGATIVE_BCD:
                    return (byte)(dataLength + 0xD0);
                case VariableLengthTypes.LVAR_BINARY_NUMBER_0_15:
                    return (byte)(dataLength + 0xE0);
                case VariableLengthTypes.LVAR_BINARY_NUMBER_16_32:
                    // Integer division, so 16 bytes gives 0xF0 and 32 gives 0xF4. A length that is
                    // not a multiple of 4 rounds down.
                    return (byte)((dataLength / 4) + 0xEC);
                case VariableLengthTypes.LVAR_BINARY_NUMBER_48B:
                    return 0xF5;
                case VariableLengthTypes.LVAR_BINARY_NUMBER_64B:
                    return 0xF6;
                default:
                    break;
            }
            return 0;
        }
    }
}
