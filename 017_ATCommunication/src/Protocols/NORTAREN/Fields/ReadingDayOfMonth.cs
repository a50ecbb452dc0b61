/*
 * Converts a read-write 5-bit DayOfMonth, field number 18, held in the low five bits of one byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;
using AT.Communication.Protocols.NORTAREN.Data;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class ReadingDayOfMonth : FieldBaseT<DayOfMonth>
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
                return 18;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }

        protected override DayOfMonth OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Masking with 0x1F keeps bits 0–4 and discards bits 5–7, the range ReadingDayOfWeek
            // reads at BitOffset 5; 0xFF gives 31.
            return (DayOfMonth)(byte)(data[0] & 0x1f);
        }
        protected override byte[] OnEncode(DayOfMonth value)
        {
            // Masks again after the cast, so a DayOfMonth whose byte exceeds 31 cannot set bits
            // 5–7.
            return new byte[] { (byte)((byte)value & 0x1f) };
        }
    }
}
