/*
 * Single-bit flag inside a byte that can be read and cleared. It sits at bit 7 by default, or at
 * the offset given to the internal constructor.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class IsCurrentFlagSet : FieldBaseT<bool>
    {
        internal IsCurrentFlagSet()
            : this(7)
        {
        }

        internal IsCurrentFlagSet(byte bitOffset)
        {
            BitOffset = bitOffset;
        }

        public override byte Length
        {
            get { return 1; }
        }

        public override byte BitOffset { get; }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.IsCurrentFlagSet; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Clear; }
        }

        protected override bool OnDecode(byte[] data)
        {
            if (data.Length == 0)
                throw new ArgumentOutOfRangeException(nameof(data));

            // The shift binds tighter than &, so this tests data[0] & (1 << BitOffset): with
            // offset 7, 0x80 gives true and 0x7F gives false.
            return (data[0] & 1 << BitOffset) != 0;
        }

        protected override byte[] OnEncode(bool value)
        {
            // Only the flag bit is produced, 0x80 for true at offset 7, and every other bit is
            // zero.
            return new[] { (byte)(value ? (1 << BitOffset) : 0) };
        }
    }

}
