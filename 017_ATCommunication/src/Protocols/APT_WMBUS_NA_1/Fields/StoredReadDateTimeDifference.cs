/*
 * Read-only 14-bit value spread over two bytes. The low eight bits fill byte 0, and the high six
 * bits sit in bits 2 to 7 of byte 1, so the lowest two bits of byte 1 belong to something else.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Разница даты и времени сохранения показаний
    /// </summary>
    public class StoredReadDateTimeDifference : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 14; }
        }

        public override byte BitOffset
        {
            get { return 2; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.StoredReadDateTimeDifference; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override ushort OnDecode(byte[] data)
        {
            if (data.Length < sizeof(ushort))
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Shifting byte 1 right by two drops its two low bits before the rest is moved up into
            // the high byte. For example, 0x34, 0x48 decodes to 0x34 | (0x12 << 8) = 0x1234.
            return (ushort)(data[0] | (((ushort)data[1]) >> 2 << 8));
        }

        protected override byte[] OnEncode(ushort value)
        {
            // Mirrors the decode: the high byte shifts left by two. For example, 0x1234 gives
            // 0x34, 0x48, and bits above 13 fall off in the byte cast.
            return new[] { (byte)value, (byte)((value >> 8) << 2) };
        }
    }
}
