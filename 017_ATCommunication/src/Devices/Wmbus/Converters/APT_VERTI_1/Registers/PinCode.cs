/*
 * Maps the read-only 20-byte register number 6 to a PIN string of at most 16 characters. The PIN
 * is read up to the first zero byte and written from offset 0 into a zeroed buffer.
 */
using System;

using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents pin code register (R 6 20).
    /// </summary>
    public class PinCode : Register<string>
    {
        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly => true;

        /// <summary>
        /// <see cref="IRegister.Length"/>.
        /// </summary>
        public override byte Length
        {
            get { return 20; }
            set {}
        }

        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 6; }
        }

        /// <summary>
        /// <see cref="Register{T}.OnDecode(byte[])"/>.
        /// </summary>
        protected override string OnDecode(byte[] data)
        {
            // Fewer than 20 bytes throw; only the first 16 are read for the PIN.
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException(nameof(data));

            return StringExtension.GetCharStringStopByte(data, 0, 16, (byte)0x00);
        }

        /// <summary>
        /// <see cref="Register{T}.OnEncode(T)"/>.
        /// </summary>
        protected override byte[] OnEncode(string value)
        {
            var bytes = new byte[Length];
            // A null PIN encodes as 20 zero bytes. Otherwise the bytes after the PIN stay zero and
            // end the string on decode.
            if (value != null)
                BitConverterExtension.GetBytes(value, 0, value.Length, bytes, 0);
            return bytes;
        }

        /// <summary>
        /// <see cref="Register{T}.ValidateOnEncode(T)"/>.
        /// </summary>
        protected override void ValidateOnEncode(string value)
        {
            // More than 16 characters throw, which matches how many bytes OnDecode reads.
            if (value.Length > 16)
                throw new ArgumentOutOfRangeException(nameof(value));
        }
    }
}
