/*
 * One-byte threshold field that is both readable and writable; decoding takes data[0] and encoding
 * returns that byte alone.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BatteryThreshold : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.BatteryThreshold; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override byte OnDecode(byte[] data)
        {
            // Throws on empty input rather than returning zero; any trailing bytes are not read.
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
