using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.IncorrectCreditsCounter" /> encoder.
    /// </summary>
    public class IncorrectCreditsCounter : IRegister
    {
        /// <summary>
        /// Incorrect credits counter value.
        /// </summary>
        public byte Value { get; }

        /// <summary>
        /// One byte, so the counter runs 0..255.
        /// </summary>
        int IRegister.DataLength => 1;

        Register IRegister.Register => Register.IncorrectCreditsCounter;

        /// <summary>
        /// Creates new instance of the <see cref="IncorrectCreditsCounter" />
        /// </summary>
        /// <param name="value">Incorrect credits counter value.</param>
        public IncorrectCreditsCounter(byte value)
        {
            Value = value;
        }

        /// <summary>
        /// This type only encodes. The method is reachable only through an IRegister reference
        /// because the implementation is explicit.
        /// </summary>
        void IRegister.Encode(byte[] destination, int index)
        {
            if (index >= destination.Length)
                throw new ArgumentException(nameof(index));

            destination[index] = Value;
        }
    }
}
