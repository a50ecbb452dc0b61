/*
 * Reads a signed 8-bit value, field number 71, read-only, from a single byte taken as two's
 * complement.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class RadioSignalPower : FieldBaseT<sbyte>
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
                return 71;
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
            // Throws ArgumentOutOfRangeException on an empty array; only the first byte is used.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Bytes from 0x80 upward become negative, so 0xC4 gives -60 while 0x40 gives 64.
            return (sbyte)data[0];
        }
        protected override byte[] OnEncode(sbyte value)
        {
            return new byte[] { (byte)value };
        }
    }
}
