/*
 * Describes a read-only single-byte field numbered 45, written in decimal unlike the hex numbers
 * of its neighbours. The value is copied to and from the payload unchanged.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BatteryLevel : FieldBaseT<byte>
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
                return 45;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }
        protected override byte OnDecode(byte[] data)
        {
            // Empty input throws. Only data[0] is used, so a longer payload still decodes without
            // error.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return data[0];
        }
        protected override byte[] OnEncode(byte value)
        {
            return new byte[] { value };
        }
    }
}
