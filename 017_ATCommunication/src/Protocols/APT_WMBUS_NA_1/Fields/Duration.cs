/*
 * Clearable duration counter whose bit width is set per instance. That width divided by 8 gives
 * the byte count used for both decode and encode, so 24 bits means three bytes.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class Duration : FieldBaseT<uint>
    {
        internal Duration(byte length)
        {
            Length = length;
        }

        public override byte Length { get; }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.Duration; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Clear; }
        }

        protected override uint OnDecode(byte[] data)
        {
            // Length / 8 truncates, so a width that is not a multiple of 8 uses only the whole
            // bytes below it.
            if (data.Length < Length / 8)
                throw new ArgumentOutOfRangeException(nameof(data));

            return BitConverterExtension.ToUInt32(data, 0, Length / 8, true);
        }

        protected override byte[] OnEncode(uint value)
        {
            return BitConverterExtension.GetBytes((int)value, Length / 8, true);
        }
    }
}
