/*
 * Read-only 16-bit field that turns two bytes into a text code and back through MField from the
 * Wmbus data namespace.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class ManufacturerCode : FieldBaseT<string>
    {
        public override byte Length
        {
            get { return 16; }
        }

        public override byte Number
        {
            get { return (byte)FieldsNumbers.ManufacturerCode; }
        }

        public override PermissionTypes Permissions
        {
            get { return PermissionTypes.Read; }
        }

        protected override string OnDecode(byte[] data)
        {
            // Two bytes are required before MField.Decode reads from index 0.
            if (data.Length < 2)
                throw new ArgumentOutOfRangeException(nameof(data));

            return MField.Decode(data, 0);
        }

        protected override byte[] OnEncode(string value)
        {
            return MField.GetBytes(value);
        }

        protected override void ValidateOnEncode(string value)
        {
            // Null values and strings under three characters are rejected before encoding. Longer
            // strings pass this check and go on to the base validation.
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            if (value.Length < 3)
                throw new ArgumentOutOfRangeException(nameof(value));

            base.ValidateOnEncode(value);
        }
    }
}
