/*
 * Read-only signed 16-bit temperature field held in two bytes; ToInt16 keeps the sign, so negative
 * readings decode as negative shorts.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class DeviceTemperature : FieldBaseT<short>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.DeviceTemperature; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override short OnDecode(byte[] data)
        {
            // Two bytes are required; anything shorter throws, and extra bytes are not read.
            if (data.Length < 2)
                throw new ArgumentOutOfRangeException(nameof(data));

            return BitConverterExtension.ToInt16(data, 0, true);
        }

        protected override byte[] OnEncode(short value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
