using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    /// <summary>
    /// A base class for all fields representing value of volume.
    /// </summary>
    public abstract class VolumeFieldBase : FieldBaseT<ushort>
    {
        /// <summary>
        /// A field length in bits.
        /// </summary>
        public override byte Length
        {
            get { return 16; }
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
        protected override ushort OnDecode(byte[] data)
        {
            // Two bytes are required, giving values 0 to 65535. The same true flag goes to
            // ToUInt16 here and to GetBytes in OnEncode, so both directions use one byte order.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return data.ToUInt16(0, true);
        }

        /// <summary>
        /// An 'on encode' event that actually encodes field to array of bytes.
        /// </summary>
        /// <param name="value">
        /// A value to encode from.
        /// </param>
        protected override byte[] OnEncode(ushort value)
        {
            return value.GetBytes(true);
        }
    }
}
