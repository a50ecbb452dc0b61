/*
 * Read-only 8-bit counter field. FieldBaseT<byte> gets its length, number and permissions from
 * here, and the byte is copied unchanged between the buffer and the value.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Количество кредитов на прослушивание
    /// </summary>
    public class NumberOfListeningCredits : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.NumberOfListeningCredits; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        /// <summary>
        /// Rejects an empty array with ArgumentOutOfRangeException. Otherwise the result is data[0]
        /// and the rest of the buffer is not looked at.
        /// </summary>
        protected override byte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            return data[0];
        }

        protected override byte[] OnEncode(byte value)
        {
            return new[] { value };
        }
    }
}
