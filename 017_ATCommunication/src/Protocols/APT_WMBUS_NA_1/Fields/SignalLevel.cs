/*
 * Read-only single-byte field whose number is chosen when it is constructed. This lets one class
 * stand for several FieldsNumbers entries, and the byte is passed through unchanged.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class SignalLevel : FieldBaseT<byte>
    {
        /// <summary>
        /// The given enum value is stored as the byte that the get-only Number property returns for
        /// the lifetime of the instance.
        /// </summary>
        public SignalLevel(FieldsNumbers number)
        {
            Number = (byte)number;
        }

        public override byte Length
        {
            get { return 8; }
        }

        public override byte Number { get; }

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

            return data[0];
        }

        protected override byte[] OnEncode(byte value)
        {
            return new[] { value };
        }
    }
}
