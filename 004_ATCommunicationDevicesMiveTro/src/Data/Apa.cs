/*
 * Wraps a list of register identifiers for the Apa register, stored in a 16-byte block. Decode and
 * Encode only check the buffer bounds and hand the list conversion to RegisterList, so the byte
 * format of the list is defined there.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class Apa : IRegister
    {
        public IList<Register> Value { get; }

        int IRegister.DataLength
        {
            get => 16;
        }

        Register IRegister.Register
        {
            get => Register.Apa;
        }

        public Apa(IList<Register> value)
        {
            this.Value = value;
        }

        public static Apa Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // The bound is the full 16-byte block, checked before RegisterList reads from index.
            if (index < 0 || encodedData.Length < index + 16)
            {
                throw new ArgumentException(nameof(index));
            }

            return new Apa(RegisterList.Decode(encodedData, index));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 16)
            {
                throw new ArgumentException(nameof(index));
            }

            RegisterList.Encode(this.Value, destination, index);
        }
    }
}
