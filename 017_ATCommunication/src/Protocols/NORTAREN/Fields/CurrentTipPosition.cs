/*
 * Holds a read-only 4-bit value, field number 65, kept in the low nibble of one byte.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class CurrentTipPosition : FieldBaseT<byte>
    {
        public override byte Length
        {
            get
            {
                return 4;
            }
        }
        public override byte Number
        {
            get
            {
                return 65;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }

        /// <summary>
        /// Masking with 0xF drops the upper nibble, so 0xA7 decodes to 7.
        /// </summary>
        protected override byte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return (byte)(data[0] & 0xF);
        }
        /// <summary>
        /// The mask also clears the upper nibble on the way out, so 0x1C encodes as 0x0C and values
        /// above 15 wrap.
        /// </summary>
        protected override byte[] OnEncode(byte value)
        {
            return new byte[] { (byte)(value & 0xF) };
        }
    }
}
