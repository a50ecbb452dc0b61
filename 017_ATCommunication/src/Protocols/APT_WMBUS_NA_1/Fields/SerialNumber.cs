/*
 * 32-bit read/write field stored in four bytes. It converts through the Bcd helper in both
 * directions, with a fixed size of sizeof(uint) and the flag set to true.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Серийный номер
    /// </summary>
    public class SerialNumber : FieldBaseT<uint>
    {
        public override byte Length
        {
            get { return 32; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.SerialNumber; }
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

            // Fewer than four bytes throw ArgumentOutOfRangeException. Bcd.ToUInt32 then reads
            // exactly four bytes from offset 0.
            return Bcd.ToUInt32(data, 0, sizeof(uint), true);
        }

        protected override byte[] OnEncode(uint value)
        {
            return Bcd.GetBytes(value, true, sizeof(uint));
        }
    }
}
