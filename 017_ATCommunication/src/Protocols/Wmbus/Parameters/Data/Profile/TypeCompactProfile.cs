/*
 * Decodes a compact profile record. Byte 1 packs the increment mode, a column number and the data
 * field type, byte 2 is the spacing code, and every byte from index 3 on forms a run of
 * equal-width entries. The spacing code and column number together select a SpacingValue. The data
 * field type gives each entry's width through ProfileValue.GetSize, and each slice is decoded by
 * ProfileValue with the shared increment mode.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data.Profile
{
    public class TypeCompactProfile
        : TypeBase
    {
        
        public override object ObjectValue
        {
            get
            {
                return Value;
            }
            set
            {
                Value = (TypeCompactProfileValue)value;
            }
        }

        public TypeCompactProfileValue Value { get; set; }

        public override bool Invalid { get; set; }

      

        /// <summary>
        /// Requires at least 3 bytes and a payload whose length is a whole multiple of the entry
        /// width. Value is replaced before the spacing is checked, so a reserved code throws after
        /// Value has already been reset.
        /// </summary>
        public virtual void Decode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (data.Length < 3)
                throw new Exception(string.Format("Data must be at least 3 bytes length, current length = {0}", data.Length));

            Value = new TypeCompactProfileValue();

            var dateFieldCode = data[1];
            var spacingByte = data[2];

            // Example: byte 1 = 0x5A gives mode 1 from bits 7-6, column 1 from bits 5-4 and data
            // field code 0xA from bits 3-0.
            Value.IncrementMode = (ProfileIncrementModes)((dateFieldCode & 0xC0) >> 6);
            var columnNumber = (byte)((dateFieldCode & 0x30) >> 4);

            switch (spacingByte)
            {
                case 0:
                    // With spacing 0 the column number is stored one-based, so column code 2
                    // becomes 3.
                    Value.Spacing = new SpacingValue(SpacingUnits.NoTime, null, (byte)(columnNumber + 1));
                    break;
                // Spacing 1 to 250 is a count of the unit chosen by the column number: 0 seconds,
                // 1 minutes, 2 hours, 3 days; e.g. spacing 15 with column 1 means 15 minutes.
                case var b when (spacingByte >= 1 && spacingByte <= 250):
                    switch (columnNumber)
                    {
                        case 0:
                            Value.Spacing = new SpacingValue(SpacingUnits.Seconds, spacingByte, null);
                            break;
                        case 1:
                            Value.Spacing = new SpacingValue(SpacingUnits.Minutes, spacingByte, null);
                            break;
                        case 2:
                            Value.Spacing = new SpacingValue(SpacingUnits.Hours, spacingByte, null);
                            break;
                        case 3:
                            Value.Spacing = new SpacingValue(SpacingUnits.Days, spacingByte, null);
                            break;
                        default:
                            throw new IndexOutOfRangeException();
                    }
                    break;
                // Code 253 is accepted only with column 3, as one month with ValueByte 1. Other
                // columns throw "Reserved", as do codes 251, 252 and 255.
                case 253:
                    switch (columnNumber)
                    {
                        case 3:
                            Value.Spacing = new SpacingValue(SpacingUnits.Month, 1, null);
                            break;
                        default:
                            throw new Exception("Reserved");
                    }
                    break;
                // Code 254 selects fixed calendar steps for columns 1 to 3 (six, three or one
                // month) with no ValueByte; column 0 is reserved.
                case 254:
                    switch (columnNumber)
                    {
                        case 0:
                            throw new Exception("Reserved");
                        case 1:
                            Value.Spacing = new SpacingValue(SpacingUnits.SixMonths, null, null);
                            break;
                        case 2:
                            Value.Spacing = new SpacingValue(SpacingUnits.ThreeMonths, null, null);
                            break;
                        case 3:
                            Value.Spacing = new SpacingValue(SpacingUnits.Month, null, null);
                            break;
                        default:
                            throw new IndexOutOfRangeException();
                    }
                    break;
                default:
                    throw new Exception("Reserved");
            }

            // The low nibble of byte 1 is cast to DataFieldTypes; a nibble that GetSize does not
            // know makes it throw ArgumentOutOfRangeException.
            var dataFieldCode = (DataFieldTypes)(dateFieldCode & 0x0F);
            
            var size = ProfileValue.GetSize(dataFieldCode);
            if (size > 0 && (data.Length - 3) % size != 0)
                throw new Exception(string.Format("Profile data length must be a multiple of {0}, current length = {1}", size, data.Length - 3));
            // Example: 11 bytes with 2-byte entries leave 8 payload bytes, giving 4 entries at
            // offsets 3, 5, 7 and 9. A zero width yields an empty array.
            var count = size > 0 ? (data.Length - 3) / size : 0;
            Value.Values = new ProfileValue[count];
            var row = 3;
            var i = 0;
            // The row bound is checked as well, so a slice never runs past the end of the array.
            while (i < count && row + size <= data.Length)
            {
                var subData = data.GetSubArray(row, size);
                var profileValue = new ProfileValue();
                Value.Values[i] = profileValue;
                profileValue.Decode(subData, dataFieldCode, Value.IncrementMode);
                i++;
                row += size;
            }
        }

        public override string ToString()
        {
            if (Value == null)
                return string.Empty;
            return Value.ToString();
        }
    }
}
