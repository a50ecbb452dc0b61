/*
 * Maps the 2-byte, read-only register 4 to a manufacturer code string through the wM-Bus M-field
 * conversion. Decoding passes the first two bytes to MField.Decode. Encoding returns whatever
 * MField.GetBytes produces.
 */
using AT.Communication.Registers;
using AT.Communication.Protocols.Wmbus.Data;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class ManufacturerCode : Register<string>
    {
        #region Properties - Overrides

        public sealed override byte Length
        {
            set { }
            get { return 2; }
        }
        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 4; }
        }

        #endregion

        #region Methods

        protected override string OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // Bytes after the first two are not passed on, since Length caps the check at 2.
            return MField.Decode(data, 0);
        }

        protected override byte[] OnEncode(string value)
        {
            return MField.GetBytes(value);
        }

        protected override void ValidateOnEncode(string value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            // Strings shorter than three characters are rejected before MField.GetBytes sees them;
            // longer strings are passed through unchanged.
            if (value.Length < 3) { throw new ArgumentOutOfRangeException(nameof(value)); }
        }

        #endregion

    }
}
