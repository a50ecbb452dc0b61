/*
 * Read-only one-byte field: the value is the first byte of the data and encodes back as that
 * single byte.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BatteryLevel : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.BatteryLevel; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override byte OnDecode(byte[] data)
        {
            // An empty array throws rather than yielding zero; bytes after the first are not read.
            if (data.Length == 0)
                throw new ArgumentOutOfRangeException(nameof(data));

            return data[0];
        }

        protected override byte[] OnEncode(byte value)
        {
            return new[] { value };
        }
    }
}
