/*
 * Read-only 32-bit firmware version carried in four bytes. Decode reads an unsigned value, while
 * encode passes the value cast to int with an explicit width of four.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class FirmwareVersion : FieldBaseT<uint>
    {
        public override byte Length
        {
            get {
                return 32;
            }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.FirmwareVersion; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override uint OnDecode(byte[] data)
        {
            // Shorter than four bytes throws; the value is read from index 0 only.
            if (data.Length < 4)
                throw new ArgumentOutOfRangeException(nameof(data));

            return BitConverterExtension.ToUInt32(data, 0, 4, true);
        }

        protected override byte[] OnEncode(uint value)
        {
            return BitConverterExtension.GetBytes((int)value, 4, true);
        }
    }
}
