/*
 * Describes a read-only unsigned 16-bit field numbered 0x4F. It is converted with the ushort
 * overloads of BitConverterExtension.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BootloaderVersion : FieldBaseT<ushort>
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
                return 0x4F;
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
            // Two bytes are required. ToUInt16 reads from offset 0, so bytes past the second are
            // ignored.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt16(data, 0, true);
        }
        protected override byte[] OnEncode(ushort value)
        {
            // Encoding passes the same boolean flag as OnDecode, which keeps the two conversions
            // paired.
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
