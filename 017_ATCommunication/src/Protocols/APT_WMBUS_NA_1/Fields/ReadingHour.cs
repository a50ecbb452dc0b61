/*
 * Read/write 5-bit Hour field kept in the low bits of a single byte. The 0x1F mask limits both
 * decoded and encoded values to 0 through 31.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Час
    /// </summary>
    public class ReadingHour : FieldBaseT<Hour>
    {
        public override byte Length
        {
            get { return 5; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.ReadingHour; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override Hour OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Throws on an empty buffer, then masks off the top three bits. For example, 0x97
            // yields the Hour value 23.
            return (Hour)(byte)(data[0] & 0x1F);
        }

        protected override byte[] OnEncode(Hour value)
        {
            return new[] { (byte)((byte)value & 0x1F) };
        }
    }
}
