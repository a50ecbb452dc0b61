/*
 * Read/write 26-bit pulse count spread over four bytes. Bits 0 and 1 go in the two lowest bits of
 * byte 0, and bits 2 to 25 fill bytes 1 to 3, leaving the upper six bits of byte 0 untouched.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Число импульсов на вход 1
    /// </summary>
    public class NumberOfPulses1 : FieldBaseT<uint>
    {
        public override byte Length
        {
            get { return 26; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.NumberOfPulses112; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override uint OnDecode(byte[] data)
        {
            if (data.Length < sizeof(uint))
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Only the two low bits of byte 0 count. For example, bytes 0x03, 0x59, 0xD1, 0x48
            // give 0x3 | 0x164 | 0x34400 | 0x1200000 = 0x1234567.
            return ((uint)(data[0] & 0x03)) | (((uint)data[1]) << 2) | (((uint)data[2]) << 10) | (((uint)data[3]) << 18);
        }

        protected override byte[] OnEncode(uint value)
        {
            var bytes = new byte[sizeof (uint)];
            // Each shift lines the next eight bits of the value up with the byte cast. For
            // example, 0x1234567 encodes as 0x03, 0x59, 0xD1, 0x48, and bits above 25 are lost.
            bytes[0] |= (byte)(value & 0x03);
            bytes[1] = (byte)(value >> 2);
            bytes[2] = (byte)(value >> 10);
            bytes[3] = (byte)(value >> 18);
            return bytes;
        }
    }
}
