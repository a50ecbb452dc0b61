/*
 * Read-only field of 4 bits, carried in a single byte.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class CurrentTipPosition : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 4; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.CurrentTipPosition; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override byte OnDecode(byte[] data)
        {
            if (data.Length == 0)
                throw new ArgumentOutOfRangeException(nameof(data));

            return data[0];
        }

        /// <summary>
        /// Encoding keeps only the low nibble, so 0x1A becomes 0x0A; decoding returns data[0] as
        /// is, without masking.
        /// </summary>
        protected override byte[] OnEncode(byte value)
        {
            return new[] { (byte) (value & 0x0F) };
        }
    }
}
