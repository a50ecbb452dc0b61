/*
 * Read/write unsigned 16-bit leakage threshold held in two bytes, converted by
 * BitConverterExtension with the same flag both ways.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class LeakageThreshold : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.LeakageThreshold; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override ushort OnDecode(byte[] data)
        {
            // Fewer than two bytes throws; the value is read from index 0, and extra bytes are
            // ignored.
            if (data.Length < 2)
                throw new ArgumentOutOfRangeException(nameof(data));

            return BitConverterExtension.ToUInt16(data, 0, true);
        }

        protected override byte[] OnEncode(ushort value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
