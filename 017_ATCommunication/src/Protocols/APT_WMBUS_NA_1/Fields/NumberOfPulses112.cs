/*
 * Full 32-bit pulse count, marked Read and Clear. The value is assembled from four whole bytes
 * when decoding and written back through the GetBytes helper into a fresh four-byte array.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Число импульсов на вход 1... 2
    /// </summary>
    public class NumberOfPulses112 : FieldBaseT<uint>
    {
        public override byte Length
        {
            get { return 32; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.NumberOfPulses112; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Clear; }
        }

        protected override uint OnDecode(byte[] data)
        {
            if (data.Length < sizeof(uint))
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Byte 0 is the least significant byte. For example, 0x78, 0x56, 0x34, 0x12 decodes to
            // 0x12345678.
            return ((uint)data[0]) | (((uint)data[1]) << 8) | (((uint)data[2]) << 16) | (((uint)data[3]) << 24);
        }

        protected override byte[] OnEncode(uint value)
        {
            var bytes = new byte[sizeof (uint)];
            // Fills all four bytes of the new array starting at index 0, with the length 4 and the
            // true flag passed to the helper.
            value.GetBytes(4,true, bytes, 0);
            return bytes;
        }
    }
}
