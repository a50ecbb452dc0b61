/*
 * Describes a write-only field numbered 40 that carries a clock correction as a 32-bit magnitude
 * plus a sign flag. Length is 33 bits with a BitOffset of 7. The payload is five bytes: bytes 0 to
 * 3 hold CorrectionValue, and bit 7 of byte 4 marks a negative correction. The magnitude and the
 * sign travel separately, so the value is not two's complement.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class DeviceDateTimeCorrection : FieldBaseT<AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.DeviceDateTimeCorrection>
    {
        public override byte Length
        {
            get
            {
                return 33;
            }
        }
        public override byte BitOffset
        {
            get
            {
                return 7;
            }
        }
        public override byte Number
        {
            get
            {
                return 40;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Write;
            }
        }
        protected override AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.DeviceDateTimeCorrection OnDecode(byte[] data)
        {
            if (data.Length < 5)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Only bit 7 of byte 4 is tested, so the other bits of that byte do not affect the
            // result.
            return new AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.DeviceDateTimeCorrection(
                    BitConverterExtension.ToUInt32(data, 0, true),
                    ((data[4] & 128) != 0)
                );
        }
        protected override byte[] OnEncode(AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data.DeviceDateTimeCorrection value)
        {
            // A new array starts all zero, so byte 4 only gains the sign bit set below.
            byte[] byteArr = new byte[5];
            BitConverterExtension.GetBytes(value.CorrectionValue, true, byteArr, 0);
            if (value.IsNegative)
            {
                // For example, a negative correction leaves 0x80 in byte 4.
                byteArr[4] |= 128;
            }
            return byteArr;
        }
    }
}
