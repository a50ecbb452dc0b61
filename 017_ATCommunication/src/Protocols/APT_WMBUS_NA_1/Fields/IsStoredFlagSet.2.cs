/*
 * Describes a one-bit read-and-clear flag numbered 4 that sits at a chosen bit of the first
 * payload byte. The parameterless constructor places it at bit 6, and the other constructor takes
 * any offset. Decoding and encoding both shift 1 by that offset.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class IsStoredFlagSet : FieldBaseT<bool>
    {
        internal IsStoredFlagSet()
            : this(6)
        {
        }

        internal IsStoredFlagSet(byte bitOffset)
            :base ()
        {
            this.BitOffset = bitOffset;
        }

        public override byte Length
        {
            get
            {
                return 1;
            }
        }
        public override byte BitOffset { get; }
        public override byte Number
        {
            get
            {
                return 4;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Clear;
            }
        }
        protected override bool OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // For example, with offset 6 the byte 0x40 decodes as true and 0xBF as false. Other
            // bits are ignored.
            return (data[0] & (1 << this.BitOffset)) != 0;
        }
        protected override byte[] OnEncode(bool value)
        {
            // The result has only the flag bit set, or is zero. For offset 6, true yields 0x40.
            return new byte[] { (byte)(value ? (1 << this.BitOffset) : 0) };
        }
    }
}
