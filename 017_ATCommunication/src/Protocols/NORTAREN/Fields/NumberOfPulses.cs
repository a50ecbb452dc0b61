/*
 * Packs a 28-bit read-write pulse counter, field number 0, into four bytes: the low nibble of the
 * first byte plus three full bytes.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class NumberOfPulses : FieldBaseT<uint>
    {
        public override byte Length
        {
            get
            {
                return 28;
            }
        }
        public override byte Number
        {
            get
            {
                return 0;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read | PermissionTypes.Write;
            }
        }

        protected override uint OnDecode(byte[] data)
        {
            if (data.Length < 4)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Bits 0–3 come from data[0] and each later byte adds 8 bits above them, so {0x05,
            // 0x01, 0x00, 0x00} gives 5 | 0x10 = 21.
            return (uint)(data[0] & 0xf) | (uint)(data[1] << 4) | (uint)(data[2] << 12) | (uint)(data[3] << 20);
        }
        protected override byte[] OnEncode(uint value)
        {
            // A fresh array starts at zero, so the upper nibble of byte 0 stays clear and bits
            // 28–31 of value are dropped.
            var bytes = new byte[4];
            bytes[0] |= (byte)(value & 0xf);
            bytes[1] = (byte)(value >> 4);
            bytes[2] = (byte)(value >> 12);
            bytes[3] = (byte)(value >> 20);
            return bytes;
        }
    }
}
