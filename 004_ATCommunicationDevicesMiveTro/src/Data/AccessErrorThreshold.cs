/*
 * Wraps a one-byte threshold for the access-error register and writes it as a single byte; there
 * is no Decode, so the value only flows outward through the interface's Encode.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class AccessErrorThreshold : IRegister
    {
        int IRegister.DataLength
        {
            get => 1;
        }

        Register IRegister.Register
        {
            get => Register.AccessErrorThreshold;
        }

        public byte Value { get; }

        public AccessErrorThreshold(byte value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Reachable only through an IRegister reference, because it is implemented explicitly.
        /// </summary>
        void IRegister.Encode(byte[] destination, int index)
        {
            if (index >= destination.Length)
            {
                throw new ArgumentException(nameof(index));
            }

            destination[index] = this.Value;
        }
    }
}
