/*
 * Exposes a read-only 8-bit count, field number 69, as the raw first byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class NumberOfCredits : FieldBaseT<byte>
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
                return 69;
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
            // An empty array throws ArgumentOutOfRangeException; with more than one byte, only
            // index 0 is used.
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return data[0];
        }
        /// <summary>
        /// A single-byte array holds the value as is, so all 256 values round-trip through
        /// OnDecode.
        /// </summary>
        protected override byte[] OnEncode(byte value)
        {
            return new byte[] { value };
        }
    }
}
