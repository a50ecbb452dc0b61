/*
 * Read/write 5-bit field kept in the low bits of one byte. It is decoded into the DayOfMonth type
 * by masking with 0x1F, and encoded with the same mask so the upper three bits of the byte stay
 * zero.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// День месяца
    /// </summary>
    public class ReadingDayOfMonth : FieldBaseT<DayOfMonth>
    {
        public override byte Length
        {
            get { return 5; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.ReadingDayOfMonth; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override DayOfMonth OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The mask drops bits 5 to 7 before the cast, so 0xFF gives the DayOfMonth value 31
            // and 0xE3 gives 3.
            return (DayOfMonth)(byte)(data[0] & 0x1F);
        }

        protected override byte[] OnEncode(DayOfMonth value)
        {
            return new[] { (byte)((byte)value & 0x1F) };
        }
    }
}
