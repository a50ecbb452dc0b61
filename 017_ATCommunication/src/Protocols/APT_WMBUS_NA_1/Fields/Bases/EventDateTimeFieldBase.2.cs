/*
 * A base for read-and-clear fields that store a date-time as a 24-bit count of two-minute steps
 * since 1 January 2000. Decoding reads three bytes and doubles the count into minutes. Encoding
 * halves the minutes and writes three bytes, with the same byte-order flag on both paths so a
 * value round-trips.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    public abstract class EventDateTimeFieldBase : FieldBaseT<DateTime>
    {
        protected EventDateTimeFieldBase()
        {
        }
        #region Constants

        private const uint TotalBytes = 3;
        #endregion

        public override byte Length { get { return 24; } }

        public override PermissionTypes Permissions { get { return PermissionTypes.Read | PermissionTypes.Clear; } }

        #region Private methods

        protected override DateTime OnDecode(byte[] data)
        {
            if (data.Length < TotalBytes)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // A raw value of 30 becomes 60 minutes, which is 01:00 on 1 January 2000. Extra bytes
            // after the first three are ignored.
            return DateTimeStamp2000Converter.FromMin(data.ToUInt32(0, (int)TotalBytes, true) * 2);
        }

        protected override byte[] OnEncode(DateTime value)
        {
            // Seconds are dropped by ToMin and the division truncates. For example, 01:03:40 gives
            // 63 minutes and a raw value of 31, which decodes back to 01:02.
            return ((int)DateTimeStamp2000Converter.ToMin(value) / 2).GetBytes((int)TotalBytes, true);
        }

        #endregion
    }
}
