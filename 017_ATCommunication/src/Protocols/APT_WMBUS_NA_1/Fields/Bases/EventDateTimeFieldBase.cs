using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    /// <summary>
    /// A base class for all fields representing date & time event.
    /// </summary>
    public abstract class EventDateTimeFieldBase : FieldBaseT<DateTime>
    {
        /// <summary>
        /// A field length in bits.
        /// </summary>
        public override byte Length
        {
            get { return 24; }
        }

        /// <summary>
        /// A permissions for the field.
        /// </summary>
        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Clear; }
        }

        /// <summary>
        /// A 'on decode' event that actually decodes field to value.
        /// </summary>
        /// <param name="data">
        /// An array of data with length which corresponding to field length
        /// and offset points to start of field value.
        /// </param>
        protected override DateTime OnDecode(byte[] data)
        {
            // A 3-byte (24-bit) field. Shorter input is rejected here, and the base Decode stores
            // that exception in Error and returns false.
            if (data.Length < 3)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The stored count is in 2-minute steps since the 2000 epoch, so a raw value of 30
            // becomes 60 minutes. 24 bits cover about 63.8 years.
            var dateTimeStamp = data.ToUInt32(0, 3, true) * 2;
            return DateTimeStamp2000Converter.FromMin(dateTimeStamp);
        }

        /// <summary>
        /// An 'on encode' event that actually encodes field to array of bytes.
        /// </summary>
        /// <param name="value">
        /// A value to encode from.
        /// </param>
        protected override byte[] OnEncode(DateTime value)
        {
            var dateTimeStamp = DateTimeStamp2000Converter.ToMin(value);
            // Integer division drops an odd minute. For example, 63 minutes encodes as 31 and
            // decodes back as 62.
            var dateTimeStamp24 = (int)dateTimeStamp / 2;
            return dateTimeStamp24.GetBytes(3, true);
        }
    }
}
