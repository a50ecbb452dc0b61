/*
 * Encodes string registers as zero-terminated byte arrays and records the size of the last encoded
 * or decoded value in Length.
 */
using System;
using System.Text;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers.Bases
{
    public abstract class RegisterString
        :
            Register<string>
    {
        /// <summary>
        /// Stays 255 until the first decode or encode, after which it holds that call's byte count.
        /// </summary>
        private byte _length = 255;

        #region Overrides of Register<string>

        public override byte Length
        {
            get { return _length; }
            set { }
        }

        protected override string OnDecode(byte[] data)
        {
            _length = (byte)data.Length;
            // Text ends at the first zero byte, so [0x41, 0x42, 0, 0x43] decodes as two characters
            // with Length 4.
            var zeroIndex = Array.IndexOf(data, (byte) 0);
            if (zeroIndex < 0)
                throw new FormatException("No 0 at the end of a string");
            return Apt.Utils.Conversion.BitConverterExtension.ToAsciiString(data, 0, zeroIndex);
        }

        protected override byte[] OnEncode(string value)
        {
            // Null and empty strings both encode to a single zero byte.
            if (string.IsNullOrEmpty(value))
            {
                _length = 1;
                return new byte[1];
            }
            // One extra byte holds the zero terminator left by array initialization, so "abc"
            // needs 4 bytes.
            var data = new byte[value.Length + 1];
            Apt.Utils.Conversion.BitConverterExtension.GetBytes(value, 0, value.Length, data, 0);
            _length = (byte) data.Length;
            return data;
        }

        protected override void ValidateOnEncode(string value)
        {
            base.ValidateOnEncode(value);
            if (string.IsNullOrEmpty(value))
                return;
            // 254 characters plus the terminator is 255 bytes, the most a byte-sized Length can
            // describe.
            if (value.Length >= 255)
                throw new ArgumentOutOfRangeException("value", string.Format("Maximum length is {0}.", byte.MaxValue));
        }

        #endregion
    }
}
