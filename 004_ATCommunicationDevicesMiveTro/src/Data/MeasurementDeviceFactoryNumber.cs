using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.MeasurementDeviceFactoryNumber" /> encoder and decoder.
    /// </summary>
    public class MeasurementDeviceFactoryNumber : IRegister
    {
        /// <summary>
        /// Four bytes of packed BCD hold eight decimal digits, so Value runs 0..99,999,999.
        /// </summary>
        int IRegister.DataLength => 4;

        Register IRegister.Register => Register.MeasurementDeviceFactoryNumber;

        /// <summary>
        /// Factory number value.
        /// </summary>
        public uint Value { get; }

        /// <summary>
        /// Creates new instance of the <see cref="MeasurementDeviceFactoryNumber" />
        /// </summary>
        /// <param name="value">Factory number value.</param>
        public MeasurementDeviceFactoryNumber(uint value)
        {
            Value = value;
        }

        /// <summary>
        /// Decodes <see cref="Register.MeasurementDeviceFactoryNumber" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="MeasurementDeviceFactoryNumber" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static MeasurementDeviceFactoryNumber Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Rejects a negative offset, or fewer than four bytes from the offset on.
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException(nameof(index));

            // Each byte carries two decimal digits. For example, 12345678 is read from the digit
            // pairs 12, 34, 56, 78, in the order the flag selects.
            return new MeasurementDeviceFactoryNumber(Bcd.ToUInt32(encodedData, index, 4, true));
        }

        /// <summary>
        /// Encodes <see cref="Register.MeasurementDeviceFactoryNumber" /> to given buffer.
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

            // A Value above 99,999,999 has more than eight digits and cannot fit in four BCD
            // bytes. The same flag as Decode keeps the digit-pair order matched.
            Bcd.GetBytes(Value, true, destination, index, 4);
        }
    }
}
