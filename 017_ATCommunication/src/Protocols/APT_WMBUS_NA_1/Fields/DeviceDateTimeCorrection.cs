/*
 * Write-only 33-bit clock correction mapped to and from Data.DeviceDateTimeCorrection. The first
 * four bytes hold a 32-bit unsigned magnitude, and bit 7 of the fifth byte holds a sign flag.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class DeviceDateTimeCorrection : FieldBaseT<Data.DeviceDateTimeCorrection>
    {
        public override byte Length
        {
            get { return 33; }
        }

        /// <summary>
        /// Bit 7 is where the sign flag sits in the fifth byte, matching the 0x80 mask used in
        /// decode and encode.
        /// </summary>
        public override byte BitOffset
        {
            get { return 7; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.DeviceDateTimeCorrection; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Write; }
        }

        protected override Data.DeviceDateTimeCorrection OnDecode(byte[] data)
        {
            if (data.Length < 5)
                throw new ArgumentOutOfRangeException(nameof(data));

            // Only the top bit of data[4] decides the sign; its other seven bits are ignored.
            return new Data.DeviceDateTimeCorrection(BitConverterExtension.ToUInt32(data, 0, true), (data[4] & 0x80) != 0);
        }

        protected override byte[] OnEncode(Data.DeviceDateTimeCorrection value)
        {
            var result = new byte[5];
            BitConverterExtension.GetBytes(value.CorrectionValue, true, result, 0);
            
            // The sign is ORed into byte 4 after the magnitude has been written, so it must come
            // second.
            if (value.IsNegative)
                result[4] |= 0x80;

            return result;
        }
    }
}
