using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.MaxFlowThreshold" /> encoder and decoder.
    /// </summary>
    public class MaxFlowThreshold : IRegister
    {
        /// <summary>
        /// Two single-byte values: the threshold at the offset and the counter right after it.
        /// </summary>
        int IRegister.DataLength => 2;

        Register IRegister.Register => Register.MaxFlowThreshold;

        /// <summary>
        /// Threshold.
        /// </summary>
        public byte Threshold { get; }

        /// <summary>
        /// Counter.
        /// </summary>
        public byte Counter { get; }

        /// <summary>
        /// Creates new instance of the <see cref="MaxFlowThreshold" />.
        /// </summary>
        /// <param name="threshold">Threshold.</param>
        /// <param name="counter">Counter.</param>
        public MaxFlowThreshold(byte threshold, byte counter)
        {
            Threshold = threshold;
            Counter = counter;
        }

        /// <summary>
        /// Decodes <see cref="Register.MaxFlowThreshold" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="MaxFlowThreshold" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static MaxFlowThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Both bytes are checked before reading, so a buffer ending one byte after the offset
            // is rejected.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // Bytes are taken raw, 0..255 each, with the threshold first and the counter second.
            return new MaxFlowThreshold(encodedData[index], encodedData[index + 1]);
        }

        /// <summary>
        /// Encodes <see cref="Register.MaxFlowThreshold" /> to given buffer.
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

            // Same order as Decode, so swapping these lines would swap Threshold and Counter on
            // the next read.
            destination[index] = Threshold;
            destination[index + 1] = Counter;
        }
    }
}
