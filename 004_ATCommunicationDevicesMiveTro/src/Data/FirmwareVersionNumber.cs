using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.FirmwareVersionNumber" /> encoder and decoder.
    /// </summary>
    public class FirmwareVersionNumber : IRegister
    {
        /// <summary>
        /// Four bytes, covering the full uint range of the version value.
        /// </summary>
        int IRegister.DataLength => 4;

        Register IRegister.Register => Register.FirmwareVersionNumber;

        /// <summary>
        /// Firmware version value.
        /// </summary>
        public uint Value { get; }

        /// <summary>
        /// Creates new instance of the <see cref="FirmwareVersionNumber" />
        /// </summary>
        /// <param name="value">Firmware version value.</param>
        public FirmwareVersionNumber(uint value)
        {
            Value = value;
        }

        /// <summary>
        /// Decodes <see cref="Register.FirmwareVersionNumber" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="FirmwareVersionNumber" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static FirmwareVersionNumber Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Rejects a negative offset, or a buffer with fewer than four bytes from the offset
            // on.
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException(nameof(index));

            // The flag selects the byte order. Encode passes the same flag, so changing one side
            // alone breaks decoding of values written by the other.
            return new FirmwareVersionNumber(encodedData.ToUInt32(index, true));
        }

        /// <summary>
        /// Encodes <see cref="Register.FirmwareVersionNumber" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException(nameof(index));

            // Writes exactly four bytes at the offset and leaves the rest of the buffer untouched.
            Value.GetBytes(true, destination, index);
        }
    }
}
