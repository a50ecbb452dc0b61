/*
 * Holds one decoded profile entry: its raw bytes, its data field type and a typed value. Decode
 * picks the value class from the data field type. For integer fields the increment mode also
 * decides between TypeC and TypeB. GetSize gives the byte width of each data field type;
 * TypeCompactProfile uses it to split a profile buffer into entries and then calls Decode on each
 * one.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data.Profile
{
    public class ProfileValue
    {
        public TypeBase Value { get; internal set; }

        public byte[] Data { get; internal set; }

        public DataFieldTypes Type { get; internal set; }

        public void Decode(byte[] data, DataFieldTypes dataField, ProfileIncrementModes mode)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Type and Data are set before the switch, so they hold the new input even when an
            // unsupported type makes Decode throw, while Value keeps its earlier content.
            Type = dataField;
            Data = data;

            switch (dataField)
            {
                // No-data fields fall into the integer branch as well, and the TypeC or TypeB
                // constructor receives the data as given.
                case DataFieldTypes.DIF_NO_DATA:
                case DataFieldTypes.DIF_8_BIT_INTEGER:
                case DataFieldTypes.DIF_16_BIT_INTEGER:
                case DataFieldTypes.DIF_24_BIT_INTEGER:
                case DataFieldTypes.DIF_32_BIT_INTEGER:
                case DataFieldTypes.DIF_48_BIT_INTEGER:
                case DataFieldTypes.DIF_64_BIT_INTEGER:
                    if (UseUnsignedIntegerTypeC(mode))
                        Value = new TypeC(data, dataField);
                    else
                        Value = new TypeB(data, dataField);
                    break;
                case DataFieldTypes.DIF_32_BIT_REAL:
                    Value = new TypeH(data);
                    break;
                case DataFieldTypes.DIF_2_DIGIT_BCD:
                case DataFieldTypes.DIF_4_DIGIT_BCD:
                case DataFieldTypes.DIF_6_DIGIT_BCD:
                case DataFieldTypes.DIF_8_DIGIT_BCD:
                case DataFieldTypes.DIF_12_DIGIT_BCD:
                    Value = new TypeA(data, dataField);
                    break;
                default:
                    // Any data field type not listed here is refused, the same set GetSize
                    // rejects.
                    throw new ArgumentOutOfRangeException("dataField");
            }
        }

        /// <summary>
        /// Widths are in bytes. The 48-bit and 64-bit integers take 6 and 8 bytes, and BCD packs
        /// two digits per byte, e.g. 12 digits in 6 bytes. An unknown type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int GetSize(DataFieldTypes type)
        {
            switch (type)
            {
                case DataFieldTypes.DIF_NO_DATA:
                    return 0;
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
                case DataFieldTypes.DIF_32_BIT_REAL:
                    return 4;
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
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Positive and negative increments yield TypeC; absolute values and signed differences
        /// yield TypeB; an undefined mode throws.
        /// </summary>
        private bool UseUnsignedIntegerTypeC(ProfileIncrementModes mode)
        {
            switch (mode)
            {
                case ProfileIncrementModes.PositiveIncerments:
                case ProfileIncrementModes.NegativeIncements:
                    return true;
                case ProfileIncrementModes.AbsoluteValue:
                case ProfileIncrementModes.SignedDifference:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Returns empty when nothing was decoded, "Invalid" when the value flags itself invalid,
        /// and otherwise the value's own text.
        /// </summary>
        public override string ToString()
        {
            if (Value == null)
                return string.Empty;

            if (Value.Invalid)
                return "Invalid";

            return Value.ToString();
        }
    }
}
