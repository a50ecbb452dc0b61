using System;
using AT.Communication.Devices.MiveTro.Enums;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.EventReset" /> encoder and decoder.
    /// </summary>
    public class EventReset : IRegister
    {
        /// <summary>
        /// Three bytes hold the event mask, so only flags in bits 0 to 23 can be carried by this
        /// register.
        /// </summary>
        int IRegister.DataLength => 3;

        Register IRegister.Register => Register.EventReset;

        /// <summary>
        /// Bit mask of stored <see cref="Events" />.
        /// </summary>
        public Events StoredEvents { get; }

        /// <summary>
        /// Creates new instance of the <see cref="EventReset" />.
        /// </summary>
        /// <param name="storedEvents">Bit mask of stored <see cref="Events" />.</param>
        public EventReset(Events storedEvents)
        {
            StoredEvents = storedEvents;
        }

        /// <summary>
        /// Decodes <see cref="Register.EventReset" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="Events" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static EventReset Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            if (index < 0 || encodedData.Length < index + 3)
                throw new ArgumentException(nameof(index));

            // The cast to Events does not check against the defined flags. Any unknown bits read
            // from the device stay in the mask.
            return new EventReset((Events) encodedData.ToInt32(index, 3, true));
        }

        /// <summary>
        /// Encodes <see cref="Register.EventReset" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            // Encode writes just three bytes of the int value, so flags above bit 23 cannot be
            // represented on the wire.
            if (index < 0 || destination.Length < index + 3)
                throw new ArgumentException(nameof(index));

            ((int) StoredEvents).GetBytes(3, true, destination, index);
        }
    }
}
