/*
 * Describes a read/write single-byte field numbered 0x26 whose value is the raw first payload
 * byte.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BatteryThreshold : FieldBaseT<byte>
    {
        public override byte Length
        {
            get
            {
                return 8;
            }
        }
        public override byte Number
        {
            get
            {
                return 0x26;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }
        protected override byte OnDecode(byte[] data)
        {
            // Decoding needs at least one byte and ignores the rest.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return data[0];
        }
        protected override byte[] OnEncode(byte value)
        {
            // Encoding yields exactly one byte, which matches the 8-bit Length, so decoding this
            // output returns the same value.
            return new byte[] { value };
        }
    }
}
