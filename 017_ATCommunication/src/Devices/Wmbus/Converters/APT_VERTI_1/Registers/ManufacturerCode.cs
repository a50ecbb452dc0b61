/*
 * Maps the read-only 2-byte register number 4 to a manufacturer code string. Decoding hands the
 * bytes to MField.Decode, and encoding hands the string to MField.GetBytes.
 */
using System;

using AT.Communication.Registers;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents manufacturer code register (R 4 2).
    /// </summary>
    public class ManufacturerCode : Register<string>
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
            get { return 2; }
            set {}
        }

        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 4; }
        }

        /// <summary>
        /// <see cref="Register{T}.OnDecode(byte[])"/>.
        /// </summary>
        protected override string OnDecode(byte[] data)
        {
            // Fewer than two bytes throw before MField.Decode reads from offset 0.
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException(nameof(data));

            return MField.Decode(data, 0);
        }

        /// <summary>
        /// <see cref="Register{T}.OnEncode(T)"/>.
        /// </summary>
        protected override byte[] OnEncode(string value)
        {
            // Unlike the other registers here, the buffer comes straight from MField.GetBytes
            // rather than from a Length-sized array.
            return MField.GetBytes(value);
        }


        /// <summary>
        /// <see cref="Register{T}.ValidateOnEncode(T)"/>.
        /// </summary>
        protected override void ValidateOnEncode(string value)
        {
            // Null throws, and so does a string under three characters. Longer strings pass this
            // check and are left to MField.GetBytes.
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            if (value.Length < 3)
                throw new ArgumentOutOfRangeException(nameof(value));

        }
    }
}
