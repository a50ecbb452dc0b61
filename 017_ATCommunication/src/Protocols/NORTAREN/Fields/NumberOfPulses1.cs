/*
 * Packs a 26-bit read-write pulse counter, field number 1, into four bytes: two low bits of the
 * first byte and three full bytes above them.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class NumberOfPulses1 : FieldBaseT<uint>
    {
        public override byte Length
        {
            get
            {
                return 26;
            }
        }
        public override byte Number
        {
            get
            {
                return 1;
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
            // Bits 0–1 come from data[0], then 8 bits per byte, so {0x01, 0x02, 0x00, 0x00} gives
            // 1 | (2 << 2) = 9.
            return (uint)(data[0] & 0x3) | (uint)(data[1] << 2) | (uint)(data[2] << 10) | (uint)(data[3] << 18);
        }
        protected override byte[] OnEncode(uint value)
        {
            // Mirrors the decoder: 9 becomes {0x01, 0x02, 0x00, 0x00}; bits 2–7 of byte 0 stay
            // zero and bits 26–31 of value are lost.
            var bytes = new byte[4];
            bytes[0] |= (byte)(value & 0x3);
            bytes[1] = (byte)(value >> 2);
            bytes[2] = (byte)(value >> 10);
            bytes[3] = (byte)(value >> 18);
            return bytes;
        }
    }
}
