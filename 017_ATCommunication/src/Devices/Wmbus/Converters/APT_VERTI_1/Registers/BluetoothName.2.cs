/*
 * Keeps a name of up to 20 characters in the writable, 24-byte register 7. Decoding reads at most
 * 20 characters from offset 0, with 0 as the stop byte. Encoding copies the string into a
 * zero-filled 24-byte buffer, so the unused tail is zero.
 */
using AT.Communication.Registers;
using AT.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class BluetoothName : Register<string>
    {
        #region Properties - Overrides

        public sealed override byte Length
        {
            set { }
            get { return 24; }
        }
        public sealed override bool IsReadOnly
        {
            get { return false; }
        }
        public sealed override byte Number
        {
            get { return 7; }
        }

        #endregion

        #region Methods

        protected override string OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // Only the first 20 of the 24 bytes are considered, so bytes 20 to 23 never reach the
            // result.
            return data.GetCharStringStopByte(0, 20, 0);
        }

        protected override byte[] OnEncode(string value)
        {
            // A null value encodes to 24 zero bytes; with a valid name, bytes 20 to 23 always stay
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
            // A name of exactly 20 characters passes; 21 characters throw.
            if (value.Length > 20)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        #endregion

    }
}
