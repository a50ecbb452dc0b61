using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.FlowMbus" /> encoder and decoder.
    /// </summary>
    public class FlowMbus : IRegister
    {
        /// <summary>
        /// Two bytes holding one unsigned value, range 0..65535.
        /// </summary>
        int IRegister.DataLength => 2;

        Register IRegister.Register => Register.FlowMbus;

        /// <summary>
        /// Flow mbus value.
        /// </summary>
        public ushort Value { get; }

        /// <summary>
        /// Creates new instance of the <see cref="FlowMbus" />
        /// </summary>
        /// <param name="value">Flow mbus value.</param>
        public FlowMbus(ushort value)
        {
            Value = value;
        }

        /// <summary>
        /// Decodes <see cref="Register.FlowMbus" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="FlowMbus" /> value.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static FlowMbus Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Rejects a negative offset, or fewer than two bytes from the offset on.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // The flag selects the byte order. Encode passes the same flag, so both sides must be
            // kept in step for values to round-trip.
            return new FlowMbus(encodedData.ToUInt16(index, true));
        }

        /// <summary>
        /// Encodes <see cref="Register.FlowMbus" /> to given buffer.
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

            Value.GetBytes(true, destination, index);
        }
    }
}
