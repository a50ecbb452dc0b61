/*
 * Reuses the number and permissions of DeviceDateTime but packs the time into 24 bits counted in
 * two-minute steps.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    internal class DeviceDateTime2Min : DeviceDateTime
    {
        public override byte Length
        {
            get
            {
                return 24;
            }
        }
        protected override DateTime OnDecode(byte[] data)
        {
            if (data.Length < 3)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Bytes are combined low byte first and then doubled. For example, {0x05, 0x00, 0x00}
            // gives 10 minutes after 1 January 2000.
            int minutes = (data[0] | data[1] << 8 | data[2] << 16) * 2;
            return new DateTime(2000, 1, 1).AddMinutes(minutes);
        }
        protected override byte[] OnEncode(DateTime value)
        {
            // Integer division truncates an odd minute count: 11 becomes 5, which decodes as 10
            // minutes.
            return BitConverterExtension.GetBytes((int)DateTimeStamp2000Converter.ToMin(value) / 2, 3, true);
        }
    }
}
