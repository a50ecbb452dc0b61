/*
 * Read/write 3-bit field in the top bits of one byte, matching BitOffset 5 and Length 3. Decoding
 * shifts right by five and encoding shifts left by five, so the low five bits of the produced byte
 * are always zero.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// День недели
    /// </summary>
    public class ReadingDayOfWeek : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 3; }
        }

        public override byte BitOffset
        {
            get { return 5; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.ReadingDayOfWeek; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read | PermissionTypes.Write; }
        }

        protected override byte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The shift leaves only bits 5 to 7. For example, 0xC5 decodes to 6.
            return (byte)(data[0] >> 5);
        }

        protected override byte[] OnEncode(byte value)
        {
            return new[] { (byte)(value << 5) };
        }
    }
}
