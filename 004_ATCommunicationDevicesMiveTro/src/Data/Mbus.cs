using System;
using System.Collections.Generic;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.Mbus" /> encoder and decoder.
    /// </summary>
    public class Mbus : IRegister
    {
        /// <summary>
        /// A fixed sixteen-byte block holds the register list.
        /// </summary>
        int IRegister.DataLength => 16;

        Register IRegister.Register => Register.Mbus;

        /// <summary>
        /// List of <see cref="Registers" /> to query.
        /// </summary>
        public IList<Register> Value { get; }

        /// <summary>
        /// Creates new instance of the <see cref="Mbus" />
        /// </summary>
        /// <param name="value">List of <see cref="Registers" /> to  query.</param>
        public Mbus(IList<Register> value)
        {
            // The list is stored as passed, not copied, so later changes made by the caller show
            // through Value.
            Value = value;
        }

        /// <summary>
        /// Decodes <see cref="Register.Mbus" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="Mbus" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static Mbus Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The sixteen-byte bound is checked here before RegisterList sees the buffer. Whatever
            // RegisterList reads must stay within that span for this check to cover it.
            if (index < 0 || encodedData.Length < index + 16)
                throw new ArgumentException(nameof(index));

            return new Mbus(RegisterList.Decode(encodedData, index));
        }

        /// <summary>
        /// Encodes <see cref="Register.Mbus" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 16)
                throw new ArgumentException(nameof(index));

            // Encode writes into the same sixteen-byte span that Decode reads.
            RegisterList.Encode(Value, destination, index);
        }
    }
}
