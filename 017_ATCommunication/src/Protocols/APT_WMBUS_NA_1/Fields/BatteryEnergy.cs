/*
 * Read-only 32-bit unsigned field converted to and from four bytes with BitConverterExtension. The
 * same flag is passed in both directions, so encode and decode agree.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BatteryEnergy : FieldBaseT<uint>
    {
        public override byte Length
        {
            get { return 32; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.BatteryEnergy; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override uint OnDecode(byte[] data)
        {
            // Fewer than four bytes cannot hold the value; a longer array is read only from index
            // 0.
            if (data.Length < 4)
                throw new ArgumentOutOfRangeException(nameof(data));

            return BitConverterExtension.ToUInt32(data, 0, 4, true);
        }

        protected override byte[] OnEncode(uint value)
        {
            return BitConverterExtension.GetBytes(value, true);
        }
    }
}
