using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.LegalizationDate" /> encoder and decoder.
    /// </summary>
    public class LegalizationDate : IRegister
    {
        /// <summary>
        /// Month byte first, then year byte. Both are kept in BCD exactly as the device uses them.
        /// </summary>
        int IRegister.DataLength => 2;

        Register IRegister.Register => Register.LegalizationDate;

        /// <summary>
        /// Month of legalization in BCD format.
        /// </summary>
        public byte Month { get; }

        /// <summary>
        /// Year of legalization in BCD format.
        /// </summary>
        public byte Year { get; }

        /// <summary>
        /// Creates new instance of the <see cref="LegalizationDate" />.
        /// </summary>
        /// <param name="month">Month of legalization in BCD format.</param>
        /// <param name="year">Year of legalization in BCD format.</param>
        public LegalizationDate(byte month, byte year)
        {
            Month = month;
            Year = year;
        }

        /// <summary>
        /// Decodes <see cref="Register.LegalizationDate" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="LegalizationDate" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static LegalizationDate Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // The bytes are kept as BCD and not converted to binary, so 0x12 stands for twelve.
            // Nothing validates the digits, so a byte such as 0x1A is accepted as is.
            var month = encodedData[index];
            var year = encodedData[index + 1];
            return new LegalizationDate(month, year);
        }

        /// <summary>
        /// Encodes <see cref="Register.LegalizationDate" /> to given buffer.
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

            // The stored bytes are written unchanged, so callers must already supply BCD. Passing
            // month 12 as 0x0C would be written as 0x0C, not as 0x12.
            destination[index] = Month;
            destination[index + 1] = Year;
        }
    }
}
