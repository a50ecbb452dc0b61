/*
 * Shows the read-only 4-byte register number 2 as a dotted version string and parses such a string
 * back into bytes.
 */
using System;

using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents hardware version register (R 2 4).
    /// </summary>
    internal class HardwareVersion : Register<string>
    {
        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 2; }
        }

        /// <summary>
        /// <see cref="IRegister.Length"/>.
        /// </summary>
        public override byte Length
        {
            get { return 4; }
            set {}
        }

        /// <summary>
        /// <see cref="Register{T}.OnDecode(byte[])"/>.
        /// </summary>
        protected override string OnDecode(byte[] data)
        {
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException(nameof(data));

            return string.Join(".", data);
        }

        /// <summary>
        /// <see cref="Register{T}.OnEncode(T)"/>.
        /// </summary>
        protected override byte[] OnEncode(string value)
        {
            var bytes = new byte[Length]; 
            // Parts fill the buffer in order. For example, "1.2" gives {1, 2, 0, 0}, and any parts
            // after the fourth are ignored.
            var values = value.Split('.');
            for (int i = 0; i < values.Length && i < bytes.Length; i++)
                bytes[i] = byte.Parse(values[i]);
            return bytes;
        }

        /// <summary>
        /// <see cref="Register{T}.ValidateOnEncode(T)"/>.
        /// </summary>
        protected override void ValidateOnEncode(string value)
        {
            // Null is rejected here because OnEncode calls Split on the value.
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            base.ValidateOnEncode(value);
        }
    }
}
