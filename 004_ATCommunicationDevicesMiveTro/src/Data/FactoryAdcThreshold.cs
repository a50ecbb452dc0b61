using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.FactoryAdcThreshold" /> encoder and decoder.
    /// </summary>
    public class FactoryAdcThreshold : IRegister
    {
        /// <summary>
        /// Three bytes, one per detector value, stored in the order Det1, Det2, Det3.
        /// </summary>
        int IRegister.DataLength => 3;

        Register IRegister.Register => Register.FactoryAdcThreshold;

        /// <summary>
        /// DET1.
        /// </summary>
        public byte Det1 { get; }

        /// <summary>
        /// DET2.
        /// </summary>
        public byte Det2 { get; }

        /// <summary>
        /// DET3.
        /// </summary>
        public byte Det3 { get; }

        /// <summary>
        /// Creates new instance of the <see cref="FactoryAdcThreshold" />.
        /// </summary>
        /// <param name="det1">DET1.</param>
        /// <param name="det2">DET2.</param>
        /// <param name="det3">DET3.</param>
        public FactoryAdcThreshold(byte det1, byte det2, byte det3)
        {
            Det1 = det1;
            Det2 = det2;
            Det3 = det3;
        }

        /// <summary>
        /// Decodes <see cref="Register.FactoryAdcThreshold" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="FactoryAdcThreshold" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static FactoryAdcThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The check covers all three reads. An offset that leaves fewer than three bytes is
            // rejected before anything is read.
            if (index < 0 || encodedData.Length < index + 3)
                throw new ArgumentException(nameof(index));

            // Raw bytes are taken unchanged, with no scaling, so each value spans the full 0..255
            // range.
            return new FactoryAdcThreshold(encodedData[index], encodedData[index + 1], encodedData[index + 2]);
        }

        /// <summary>
        /// Encodes <see cref="Register.FactoryAdcThreshold" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 3)
                throw new ArgumentException(nameof(index));

            // The write order must mirror Decode. Swapping positions here would swap the Det
            // values on the next read.
            destination[index] = Det1;
            destination[index + 1] = Det2;
            destination[index + 2] = Det3;
        }
    }
}
