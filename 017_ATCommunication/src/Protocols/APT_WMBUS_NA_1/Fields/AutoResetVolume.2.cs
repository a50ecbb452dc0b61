/*
 * Describes a read/write field numbered 0x15 that is 8 bits wide and travels as one raw byte.
 * Decoding takes the first byte of the payload, and encoding wraps the value in a one-element
 * array.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class AutoResetVolume : FieldBaseT<byte>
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
                return 0x15;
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
            // An empty payload is rejected before indexing. Any bytes after the first are ignored.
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
