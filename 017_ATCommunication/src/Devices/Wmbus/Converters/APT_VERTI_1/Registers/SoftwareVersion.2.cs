/*
 * Turns the 4-byte, read-only register 1 into a dotted version string and back. On decode, each
 * byte becomes one decimal part. On encode, each dotted part is parsed into one byte. Validation
 * rejects null before the base checks run.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    class SoftwareVersion : Register<string>
    {
        #region Properties - Overrides

        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 1; }
        }
        public sealed override byte Length
        {
            set { }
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
            return String.Join(".", data);
        }

        protected override byte[] OnEncode(string value)
        {
            var buffer = new byte[Length];
            var stringParts = value.Split('.');
            // Extra parts are ignored and missing ones leave zero bytes, so "5" encodes as 5, 0,
            // 0, 0.
            for (var i = 0; i < stringParts.Length && i < buffer.Length; i++)
            {
                // Throws for any part outside 0 to 255 or not numeric, such as "300" or an empty
                // part.
                buffer[i] = byte.Parse(stringParts[i]);
            }
            return buffer;
        }


        protected override void ValidateOnEncode(string value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            base.ValidateOnEncode(value);
        }
        #endregion
    }
}
