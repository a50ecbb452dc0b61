/*
 * One-byte field that the permissions mark as read-only. The byte passes through unchanged in both
 * directions, so its stored value runs from 0 to 255.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Количество кредитов
    /// </summary>
    public class NumberOfCredits : FieldBaseT<byte>
    {
        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.NumberOfCredits; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        /// <summary>
        /// An empty buffer throws ArgumentOutOfRangeException. Only the first byte is used, so any
        /// bytes after it are ignored.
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
