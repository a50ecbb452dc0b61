/*
 * Read/write 2-bit field at bits 4 and 5 of one byte. Unlike the other bit fields it is not
 * shifted, so Data.ReadingsPeriod values are compared and stored with the bits still in the 0x30
 * position.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Период считываний
    /// </summary>
    public class ReadingsPeriod : FieldBaseT<Data.ReadingsPeriod>
    {
        public override byte Length
        {
            get { return 2; }
        }
        
        public override byte BitOffset
        {
            get { return 4; }
        }

        public override byte Number
        {
            get { return (byte) FieldsNumbers.ReadingPeriod; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override Data.ReadingsPeriod OnDecode(byte[] data)
        {
            if(data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The mask keeps bits 4 and 5 where they are. For example, 0xB7 & 0x30 gives 0x30, and
            // 0x1F gives 0x10.
            return (Data.ReadingsPeriod)(byte)(data[0] & 0x30);
        }

        protected override byte[] OnEncode(Data.ReadingsPeriod value)
        {
            var result = new[] { (byte)value };
            // Masking clears every bit outside 0x30, so an enum value carrying other bits is cut
            // down to those two bits.
            result[0] &= 0x30;
            return result;
        }
    }
}
