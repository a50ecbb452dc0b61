/*
 * Exposes a read-only signed 8-bit reading, field number 72, by reinterpreting one byte as two's
 * complement.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class RadioNoisePower : FieldBaseT<sbyte>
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
                return 72;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }

        protected override sbyte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // The cast keeps the bit pattern, so 0xB0 decodes to -80 and 0x7F to 127.
            return (sbyte)data[0];
        }
        protected override byte[] OnEncode(sbyte value)
        {
            // Casting back restores the same byte, so -80 encodes as 0xB0 and every sbyte
            // round-trips.
            return new byte[] { (byte)value };
        }
    }
}
