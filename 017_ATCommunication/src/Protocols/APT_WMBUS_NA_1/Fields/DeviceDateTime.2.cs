/*
 * Describes the device clock as a read/write 32-bit field numbered 0x03. The payload carries an
 * unsigned count of seconds, which DateTimeStamp2000Converter turns into and out of a DateTime.
 * DeviceDateTime2Min overrides the width and coding.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class DeviceDateTime : FieldBaseT<DateTime>
    {
        public override byte Length
        {
            get
            {
                return 32;
            }
        }
        public override byte Number
        {
            get
            {
                return 0x03;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }
        protected override DateTime OnDecode(byte[] data)
        {
            if (data.Length < 4)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // The first four bytes form the seconds count, and anything past byte 3 is ignored.
            uint seconds = BitConverterExtension.ToUInt32(data, 0, 4, true);
            return DateTimeStamp2000Converter.FromSeconds(seconds);
        }
        protected override byte[] OnEncode(DateTime value)
        {
            // Encoding mirrors decoding: the DateTime becomes seconds, and the seconds become four
            // bytes.
            uint seconds = DateTimeStamp2000Converter.ToSeconds(value);
            return BitConverterExtension.GetBytes(seconds, true);
        }
    }
}
