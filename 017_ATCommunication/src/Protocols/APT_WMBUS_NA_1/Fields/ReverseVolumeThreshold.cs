/*
 * Read/write 16-bit field. Its Length, Number and Permissions overrides describe it to
 * FieldBaseT<ushort>, and OnDecode and OnEncode convert it using the Apt.Utils.Conversion
 * extensions.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Значение объёма в обратном направлении
    /// </summary>
    public class ReverseVolumeThreshold : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.ReverseVolumeThreshold; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        /// <summary>
        /// Rejects buffers shorter than sizeof(ushort). Otherwise decoding starts at offset 0 with
        /// the true flag, the same one OnEncode passes.
        /// </summary>
        protected override ushort OnDecode(byte[] data)
        {
            if (data.Length < sizeof(ushort))
            {
                throw new ArgumentOutOfRangeException("data");
            }

            return data.ToUInt16(0, true);
        }

        protected override byte[] OnEncode(ushort value)
        {
            return value.GetBytes(true);
        }
    }
}
