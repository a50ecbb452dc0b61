/*
 * Holds a code of up to 16 characters in the read-only, 20-byte register 6. Decoding reads at most
 * 16 characters from offset 0, with 0 as the stop byte. Encoding copies the string into a
 * zero-filled 20-byte buffer.
 */
using AT.Communication.Registers;
using AT.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class PinCode : Register<string>
    {
        #region Properties - Overrides

        public sealed override byte Length
        {
            set { }
            get { return 20; }
        }
        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 6; }
        }

        #endregion

        #region Methods
        
        protected override string OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // Bytes 16 to 19 are covered by the length check but never read into the string.
            return data.GetCharStringStopByte(0, 16, 0);
        }

        protected override byte[] OnEncode(string value)
        {
            // A null value encodes to 20 zero bytes; with a valid code, bytes 16 to 19 always stay
            // zero.
            var buffer = new byte[Length];
            if (value != null)
            {
                value.GetBytes(0, value.Length, buffer, 0);
            }
            return buffer;
        }

        protected override void ValidateOnEncode(string value)
        {
            // A code of exactly 16 characters passes; 17 characters throw.
            if (value.Length > 16)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
        }
        #endregion

    }
}
