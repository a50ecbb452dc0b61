/*
 * Read/write device clock field: four bytes hold an unsigned seconds count that
 * DateTimeStamp2000Converter turns into a DateTime and back. DeviceDateTime2Min derives from this
 * class and swaps in a shorter format.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class DeviceDateTime : FieldBaseT<DateTime>
    {
        public override byte Length
        {
            get { return 32; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.DeviceDateTime; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override DateTime OnDecode(byte[] data)
        {
            // At least four bytes are needed for the seconds counter; any later bytes are ignored.
            if (data.Length < 4)
                throw new ArgumentOutOfRangeException(nameof(data));

            return DateTimeStamp2000Converter.FromSeconds(BitConverterExtension.ToUInt32(data, 0, 4, true));
        }

        protected override byte[] OnEncode(DateTime value)
        {
            return BitConverterExtension.GetBytes(DateTimeStamp2000Converter.ToSeconds(value), true);
        }
    }
}
