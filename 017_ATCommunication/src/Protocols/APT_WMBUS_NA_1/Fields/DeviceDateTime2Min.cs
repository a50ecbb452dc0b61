/*
 * Three-byte variant of DeviceDateTime that counts two-minute steps from 1 January 2000 and keeps
 * the parent's permissions.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class DeviceDateTime2Min : DeviceDateTime
    {
        public override byte Length
        {
            get { return 24; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.DeviceDateTime2Min; }
        }

        protected override DateTime OnDecode(byte[] data)
        {
            if (data.Length < 3)
                throw new ArgumentOutOfRangeException(nameof(data));

            // Bytes are combined low byte first and then doubled: 0x05,0x00,0x00 gives 10 minutes,
            // which is 2000-01-01 00:10.
            var val = ((data[0] | (data[1] << 8) | (data[2] << 16))) * 2;
            return new DateTime(2000, 1, 1).AddMinutes(val);
        }

        protected override byte[] OnEncode(DateTime value)
        {
            // Integer halving drops an odd minute, so 00:11 encodes as 5 and decodes as 00:10.
            return BitConverterExtension.GetBytes((int)DateTimeStamp2000Converter.ToMin(value) / 2, 3, true);
        }
    }
}
