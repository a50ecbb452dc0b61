/*
 * Maps the writable 24-byte register number 7 to a name string. OnDecode reads at most the first
 * 20 bytes and stops at a zero byte. OnEncode writes the string from offset 0 into a zeroed
 * 24-byte buffer.
 */
using System;

using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents bluetooth name register (RW 7 24).
    /// </summary>
    public class BluetoothName : Register<string>
    {
        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly => false;

        /// <summary>
        /// <see cref="IRegister.Length"/>.
        /// </summary>
        public override byte Length
        {
            get { return 24; }
            set { }
        }

        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 7; }
        }

        /// <summary>
        /// <see cref="Register{T}.OnDecode(byte[])"/>.
        /// </summary>
        protected override string OnDecode(byte[] data)
        {
            // Input shorter than 24 bytes throws, even though only the first 20 are read.
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException(nameof(data));

            return StringExtension.GetCharStringStopByte(data, 0, 20, (byte)0x00);
        }

        /// <summary>
        /// <see cref="Register{T}.OnEncode(T)"/>.
        /// </summary>
        protected override byte[] OnEncode(string value)
        {
            var bytes = new byte[Length];
            // A null name gives an all-zero buffer. Otherwise the unwritten bytes stay zero and
            // act as the stop byte for a name shorter than 20.
            if (value != null)
                BitConverterExtension.GetBytes(value, 0, value.Length, bytes, 0);
            return bytes;
        }

        /// <summary>
        /// <see cref="Register{T}.ValidateOnEncode(T)"/>.
        /// </summary>
        protected override void ValidateOnEncode(string value)
        {
            // Names over 20 characters throw, which matches the 20 bytes OnDecode reads.
            if (value.Length > 20)
                throw new ArgumentOutOfRangeException(nameof(value));
        }
    }
}
