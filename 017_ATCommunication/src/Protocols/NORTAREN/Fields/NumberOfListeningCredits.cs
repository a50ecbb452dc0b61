/*
 * Exposes a read-only 8-bit count, field number 70, taken directly from one byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class NumberOfListeningCredits : FieldBaseT<byte>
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
                return 70;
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
            // Rejects only an empty array; any bytes after the first are ignored.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return data[0];
        }
        /// <summary>
        /// Returns the value alone in a one-byte array, the exact inverse of OnDecode for every
        /// byte value.
        /// </summary>
        protected override byte[] OnEncode(byte value)
        {
            return new byte[] { value };
        }
    }
}
