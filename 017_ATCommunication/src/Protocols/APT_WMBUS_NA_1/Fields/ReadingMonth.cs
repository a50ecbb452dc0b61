/*
 * Read/write 4-bit field in the low nibble of one byte. Both directions apply the 0x0F mask, so
 * any value is reduced to the range 0 to 15.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Месяц
    /// </summary>
    public class ReadingMonth : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 4; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.ReadingMonth; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override byte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The upper nibble is discarded. For example, 0x5C decodes to 12.
            return (byte)(data[0] & 0x0F);
        }

        protected override byte[] OnEncode(byte value)
        {
            return new[] { (byte)(value & 0x0F) };
        }
    }
}
