/*
 * Handles a full 32-bit pulse counter with field number 1 and Read plus Clear permissions, decoded
 * from four whole bytes.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class NumberOfPulses112 : FieldBaseT<uint>
    {
        public override byte Length
        {
            get
            {
                return 32;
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
                return PermissionTypes.Read | PermissionTypes.Clear;
            }
        }

        protected override uint OnDecode(byte[] data)
        {
            if (data.Length < 4)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Assembles the bytes least significant first, so {0x01, 0x02, 0x00, 0x00} yields
            // 0x0201 = 513; data[3] << 24 may be a negative int, but the cast to uint keeps its
            // bit pattern.
            return (uint)(data[0]) | (uint)(data[1] << 8) | (uint)(data[2] << 16) | (uint)(data[3] << 24);
        }
        protected override byte[] OnEncode(uint value)
        {
            // Fills a four-byte buffer through the GetBytes overload that writes 4 bytes at offset
            // 0 with the true flag.
            var bytes = new byte[4];
            BitConverterExtension.GetBytes(value, 4, true, bytes, 0);
            return bytes;
        }
    }
}
