/*
 * Converts a read-write 5-bit Hour, field number 20, stored in the low five bits of a byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;
using AT.Communication.Protocols.NORTAREN.Data;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class ReadingHour : FieldBaseT<Hour>
    {
        public override byte Length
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
                return 20;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }

        protected override Hour OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Keeps bits 0–4 only, so 0x37 decodes to 0x17, which is 23.
            return (Hour)(byte)(data[0] & 0x1f);
        }
        protected override byte[] OnEncode(Hour value)
        {
            // The value is cast to byte and masked, so only its low five bits reach the output and
            // bits 5–7 stay zero.
            return new byte[] { (byte)((byte)value & 0x1f) };
        }
    }
}
