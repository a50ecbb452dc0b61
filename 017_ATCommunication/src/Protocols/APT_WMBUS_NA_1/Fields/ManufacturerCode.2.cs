/*
 * Describes a read-only 16-bit field numbered 0x49 that maps two payload bytes to a manufacturer
 * string through the wireless M-Bus MField helper. Encoding adds its own input check before the
 * base validation.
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
            get
            {
                return 16;
            }
        }
        public override byte Number
        {
            get
            {
                return 0x49;
            }
        }
        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }
        protected override string OnDecode(byte[] data)
        {
            // Two bytes are required before MField.Decode reads from offset 0. Extra bytes are
            // ignored.
            if (data.Length < 2)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return MField.Decode(data, 0);
        }
        protected override byte[] OnEncode(string value)
        {
            return MField.GetBytes(value);
        }
        /// <summary>
        /// A null string is rejected with ArgumentNullException. A string shorter than three
        /// characters is rejected with ArgumentOutOfRangeException.
        /// </summary>
        protected override void ValidateOnEncode(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (value.Length < 3)
            {
                throw new ArgumentOutOfRangeException("value");
            }
            // The base validation runs only after both local checks pass, so its errors never mask
            // them.
            base.ValidateOnEncode(value);
        }
    }
}
