/*
 * Packs a size and a ProfileType into one byte, with the size in the low seven bits and the type
 * in the top bit; IRegister.Encode reuses the public Encode, so both paths give the same byte.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

using AT.Communication.Devices.MiveTro.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class ProfileSize : IRegister
    {
        int IRegister.DataLength => 1;

        Register IRegister.Register => Register.ProfileSize;

        public byte Size { get; }

        public ProfileType Type { get; }

        public ProfileSize(byte size, ProfileType type)
        {
            Size = size;
            Type = type;
        }

        public static ProfileSize Decode(byte encodedData)
        {
            // The low seven bits are the size, the top bit the profile type.
            return new ProfileSize((byte)(encodedData & 0x7F), (ProfileType)(encodedData >> 7));
        }

        public byte Encode()
        {
            // Size 10 with a Type of value 1 gives 0x0A | 0x80 = 0x8A, and Decode(0x8A) returns
            // size 10 and type 1.
            return (byte)((Size & 0x7F) | ((byte)Type << 7));
        }

        void IRegister.Encode(byte[] destination, int index)
        {
            if (index >= destination.Length)
                throw new ArgumentException(nameof(index));

            destination[index] = Encode();
        }
    }
}
