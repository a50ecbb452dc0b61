/*
 * Describes a read-and-clear duration field numbered 9 whose width in bits is set by the internal
 * constructor. Both directions use Length / 8 as the byte count.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class Duration : FieldBaseT<uint>
    {
        internal Duration(byte length)
            : base()
        {
            this.Length = length;
        }
        public override byte Length { get; }

        public override byte Number
        {
            get
            {
                return 9;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Clear;
            }
        }
        protected override uint OnDecode(byte[] data)
        {
            // For example, Length 24 requires three bytes and reads bytes 0 to 2 into a uint. A
            // shorter payload throws.
            if (data.Length < (this.Length / 8))
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return BitConverterExtension.ToUInt32(data, 0, this.Length / 8, true);
        }
        protected override byte[] OnEncode(uint value)
        {
            // The value is cast to int and written in exactly Length / 8 bytes.
            return BitConverterExtension.GetBytes((int)value, (this.Length / 8), true);
        }
    }
}
