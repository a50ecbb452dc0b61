/*
 * Read/write 28-bit counter packed into four bytes. The low 4 bits of the value sit in the low
 * nibble of byte 0, and bits 4 to 27 fill bytes 1 to 3 in order, so the upper nibble of byte 0
 * stays free.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Число импульсов
    /// </summary>
    public class NumberOfPulses : FieldBaseT<uint>
    {
        public override byte Length
        {
            get { return 28; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.NumberOfPulses; }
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

            // The upper nibble of byte 0 is masked off. For example, bytes 0x07, 0x56, 0x34, 0x12
            // give 0x7 | 0x560 | 0x34000 | 0x1200000 = 0x1234567.
            return ((uint)(data[0] & 0x0F)) | (((uint)data[1]) << 4) | (((uint)data[2]) << 12) | (((uint)data[3]) << 20);
        }

        protected override byte[] OnEncode(uint value)
        {
            // A new array is all zero, so the |= leaves the upper nibble of byte 0 clear. The byte
            // casts drop bits above 27; for example, 0x1234567 becomes 0x07, 0x56, 0x34, 0x12.
            var bytes = new byte[sizeof (uint)];
            bytes[0] |= (byte)(value & 0x0F);
            bytes[1] = (byte)(value >> 4);
            bytes[2] = (byte)(value >> 12);
            bytes[3] = (byte)(value >> 20);
            return bytes;
        }
    }
}
