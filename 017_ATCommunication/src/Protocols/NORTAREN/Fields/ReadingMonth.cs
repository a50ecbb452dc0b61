/*
 * Converts a read-write 4-bit value, field number 17, held in the low nibble of one byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class ReadingMonth : FieldBaseT<byte>
    {
        public override byte Length
        {
            get
            {
                return 4;
            }
        }
        public override byte Number
        {
            get
            {
                return 17;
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
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // The 0xF mask drops the upper nibble, so 0x2C decodes to 12.
            return (byte)(data[0] & 0xf);
        }
        protected override byte[] OnEncode(byte value)
        {
            // Masks before writing, so values above 15 wrap, for example 17 encodes as 1, and the
            // upper nibble stays zero.
            return new byte[] { (byte)(value & 0xf) };
        }
    }
}
