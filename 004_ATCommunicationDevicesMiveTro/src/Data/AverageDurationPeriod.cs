/*
 * Wraps a one-byte period value for its register and writes it as a single byte through the
 * interface's Encode; there is no Decode.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class AverageDurationPeriod : IRegister
    {
        public byte Value { get; }

        int IRegister.DataLength
        {
            get => 1;
        }

        Register IRegister.Register
        {
            get => Register.AverageDurationPeriod;
        }

        public AverageDurationPeriod(byte value)
        {
            this.Value = value;
        }

        void IRegister.Encode(byte[] destination, int index)
        {
            // One byte of room is needed at index; for example, a 4-byte buffer accepts index 0 to
            // 3.
            if (destination.Length < index + 1)
            {
                throw new ArgumentException(nameof(index));
            }

            destination[index] = this.Value;
        }
    }
}
