using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.Flow" /> encoder and decoder.
    /// </summary>
    public class Flow : IRegister
    {
        /// <summary>
        /// Two single-byte values: output flow at the offset, input flow right after it.
        /// </summary>
        int IRegister.DataLength => 2;

        Register IRegister.Register => Register.Flow;

        /// <summary>
        /// Output flow value.
        /// </summary>
        public byte Value1 { get; }

        /// <summary>
        /// Input flow value.
        /// </summary>
        public byte Value2 { get; }

        /// <summary>
        /// Creates new instance of the <see cref="Flow" />.
        /// </summary>
        /// <param name="value1">Output flow value.</param>
        /// <param name="value2">Input flow value.</param>
        public Flow(byte value1, byte value2)
        {
            Value1 = value1;
            Value2 = value2;
        }

        /// <summary>
        /// Decodes <see cref="Register.Flow" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="Flow" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static Flow Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Both bytes are checked before reading, so a buffer ending one byte after the offset
            // is rejected.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // Value1 comes from the first byte and Value2 from the second. Each is 0..255, with no
            // scaling applied here.
            return new Flow(encodedData[index], encodedData[index + 1]);
        }

        /// <summary>
        /// Encodes <see cref="Register.Flow" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // Same order as Decode, so an encoded Flow decodes back to identical values.
            destination[index] = Value1;
            destination[index + 1] = Value2;
        }
    }
}
