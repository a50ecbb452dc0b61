/*
 * Read-only 16-bit frame counter. It exposes its bit length, field number and permissions to
 * FieldBaseT<ushort>, and converts between bytes and a ushort with the ToUInt16 and GetBytes
 * extension helpers.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Полное количество отправленных фреймов
    /// </summary>
    public class TotalSentFrames : FieldBaseT<ushort>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.TotalSentFrames; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for buffers under two bytes. Otherwise it reads from
        /// offset 0, passing the same true flag as OnEncode.
        /// </summary>
        protected override ushort OnDecode(byte[] data)
        {
            if (data.Length < sizeof(ushort))
            {
                throw new ArgumentOutOfRangeException("data");
            }

            return data.ToUInt16(0, true);
        }

        protected override byte[] OnEncode(ushort value)
        {
            return value.GetBytes(true);
        }
    }
}
