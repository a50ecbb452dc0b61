/*
 * Read-only 32-bit identification field stored as four bytes through the Bcd helper, instead of
 * the binary converter used by most fields here.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class IdentificationNumber : FieldBaseT<uint>
    {
        public override byte Length
        {
            get { return 32; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.IdentificationNumber; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override uint OnDecode(byte[] data)
        {
            // Four bytes are required; the Bcd call reads exactly four of them, starting at index
            // 0.
            if (data.Length < 4)
                throw new ArgumentOutOfRangeException(nameof(data));

            return Bcd.ToUInt32(data, 0, 4, true);
        }

        protected override byte[] OnEncode(uint value)
        {
            return Bcd.GetBytes(value, true, 4);
        }
    }
}
