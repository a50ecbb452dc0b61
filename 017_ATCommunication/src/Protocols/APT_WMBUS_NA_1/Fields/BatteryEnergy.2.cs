/*
 * Describes a read-only 32-bit unsigned field numbered 0x2C. BitConverterExtension converts it
 * between four payload bytes and a uint.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BatteryEnergy : FieldBaseT<uint>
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
                return 0x2C;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }
        protected override uint OnDecode(byte[] data)
        {
            // At least four bytes are required, and shorter payloads throw. Extra trailing bytes
            // are ignored because only bytes 0 to 3 are read.
            if (data.Length < 4)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt32(data, 0, 4, true);
        }
        protected override byte[] OnEncode(uint value)
        {
            // Encoding exists even though Permissions grants only Read. It passes the same flag
            // that OnDecode uses.
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
