/*
 * Read-only 4-bit value in the upper nibble of a byte, as BitOffset 4 and Length 4 declare.
 * Decoding shifts the nibble down, and encoding shifts it back up into the same position.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Предыдущее положение лотка
    /// </summary>
    public class PreviousTipPosition : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 4; }
        }

        public override byte BitOffset
        {
            get { return 4; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.PreviousTipPosition; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override byte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The shift discards the lower nibble. For example, 0xA3 decodes to 0x0A.
            return (byte)(data[0] >> 4);
        }

        protected override byte[] OnEncode(byte value)
        {
            // The value moves into bits 4 to 7 and the lower nibble is zero. The byte cast drops
            // anything above four bits, so 0x1A encodes as 0xA0.
            return new[] { (byte)(value << 4) };
        }
    }
}
