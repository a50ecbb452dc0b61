/*
 * Reads and writes a single raw byte for the read-only Type field, with no masking or scaling.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Read-only 8-bit field, returned as the raw first byte.
    /// </summary>
    public class Type : FieldBaseT<byte>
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
                return (byte)FieldsNumbers.Type;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }

        protected override byte OnDecode(byte[] data)
        {
            // Only an empty array is rejected; when more bytes arrive, every one after index 0 is
            // ignored.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return data[0];
        }
        /// <summary>
        /// Wraps the value in a one-byte array, so encoding then decoding returns it unchanged for
        /// all 256 byte values.
        /// </summary>
        protected override byte[] OnEncode(byte value)
        {
            return new byte[] { value };
        }
    }
}
