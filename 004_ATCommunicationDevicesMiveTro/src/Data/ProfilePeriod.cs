/*
 * Holds one raw profile-period byte for Register.ProfilePeriod, which the explicit
 * IRegister.Encode writes unchanged into a single byte.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class ProfilePeriod : IRegister
    {
        int IRegister.DataLength => 1;

        Register IRegister.Register => Register.ProfilePeriod;

        public byte Value { get; }

        public ProfilePeriod(byte value)
        {
            Value = value;
        }

        void IRegister.Encode(byte[] destination, int index)
        {
            // Catches only an index at or past the end; the write needs an index in the range 0 to
            // Length - 1.
            if (index >= destination.Length)
                throw new ArgumentException(nameof(index));

            destination[index] = Value;
        }
    }
}
