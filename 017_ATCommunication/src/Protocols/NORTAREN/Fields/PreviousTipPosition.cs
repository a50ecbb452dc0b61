/*
 * Holds a read-only 4-bit value, field number 66, stored in the upper nibble of a byte as
 * BitOffset 4 states.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class PreviousTipPosition : FieldBaseT<byte>
    {
        public override byte Length
        {
            get
            {
                return 4;
            }
        }
        public override byte BitOffset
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
                return 66;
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
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Shifting right by four drops the low nibble, so 0xA7 decodes to 0x0A.
            return (byte)(data[0] >> 4);
        }
        protected override byte[] OnEncode(byte value)
        {
            // Shifts into the upper nibble and truncates to a byte, so 0x0A becomes 0xA0, and 0x1A
            // also becomes 0xA0 because bit 4 of value falls off.
            return new byte[] { (byte)(value << 4) };
        }
    }
}
