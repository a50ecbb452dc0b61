/*
 * Maps a read-only unsigned 16-bit count, identified by its FieldsNumbers entry, to and from two
 * bytes through the FieldBaseT<ushort> decode and encode hooks.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Read-only 16-bit counter.
    /// </summary>
    public class TotalTransmissionsCount : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get
            {
                return 16;
            }
        }
        public override byte Number
        {
            get
            {
                return (byte)FieldsNumbers.TotalTransmissionsCount;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }

        protected override ushort OnDecode(byte[] data)
        {
            // Input shorter than the two bytes a ushort needs is refused with
            // ArgumentOutOfRangeException; ToUInt16 reads from index 0, so any bytes after index 1
            // are ignored.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        /// <summary>
        /// Passes the same true flag to GetBytes that OnDecode passes to ToUInt16.
        /// </summary>
        protected override byte[] OnEncode(ushort value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
