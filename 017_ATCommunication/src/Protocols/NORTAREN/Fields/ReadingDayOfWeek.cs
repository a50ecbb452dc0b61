/*
 * Converts a read-write 3-bit value, field number 19, kept in bits 5–7 of one byte as BitOffset 5
 * states.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class ReadingDayOfWeek : FieldBaseT<byte>
    {
        public override byte Length
        {
            get
            {
                return 3;
            }
        }
        public override byte BitOffset
        {
            get
            {
                return 5;
            }
        }
        public override byte Number
        {
            get
            {
                return 19;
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
            // Shifting right by five removes the low bits, so 0xE3 decodes to 7.
            return (byte)(data[0] >> 5);
        }
        protected override byte[] OnEncode(byte value)
        {
            // Shifts into bits 5–7 and truncates to a byte, so 3 becomes 0x60, while 9 becomes
            // 0x20 and would decode as 1.
            return new byte[] { (byte)(value << 5) };
        }
    }
}
