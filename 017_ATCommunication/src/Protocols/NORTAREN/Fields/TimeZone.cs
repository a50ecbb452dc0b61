/*
 * Stores a read-write ushort in one byte scaled by 15, field number 39; encoding validation
 * rejects values of 3850 or more.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class TimeZone : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get
            {
                return 8;
            }
        }
        public override byte Number
        {
            get
            {
                return 39;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }

        protected override ushort OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Each step of the byte is 15 units, so byte 4 decodes to 60 and byte 255 to the
            // largest decodable value, 3825.
            return (ushort)(data[0] * 15);
        }
        protected override byte[] OnEncode(ushort value)
        {
            // Integer division truncates, so 65 encodes as 4 and reads back as 60; only multiples
            // of 15 round-trip exactly.
            return new byte[] { (byte)(value / 15) };
        }
        protected override void ValidateOnEncode(ushort value)
        {
            // Values of 3850 or more throw ArgumentOutOfRangeException before the base validation
            // runs.
            if (value >= 3850)
            {
                throw new ArgumentOutOfRangeException("value");
            }
            base.ValidateOnEncode(value);
        }
    }
}
