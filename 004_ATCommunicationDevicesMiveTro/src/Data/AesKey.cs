/*
 * Holds a 16-byte key value for the key register. Decode takes 16 bytes out of the buffer at
 * index, and Encode writes them back at the given index.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class AesKey : IRegister
    {
        public byte[] Value { get; }


        int IRegister.DataLength
        {
            get => 16;
        }

        Register IRegister.Register
        {
            get => Register.AesKey;
        }

        /// <summary>
        /// The array is stored as given, with no length or null check; Encode deals with both
        /// cases.
        /// </summary>
        public AesKey(byte[] value)
        {
            this.Value = value;
        }
        
        public static AesKey Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 16)
            {
                throw new ArgumentException(nameof(index));
            }

            return new AesKey(ArrayExtension.GetSubArray(encodedData, index, 16));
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

            // When no value is set, the destination is left unchanged once the range check has
            // passed.
            if (this.Value == null)
            {
                return;
            }

            // Copies at most 16 bytes: a shorter array writes only its own length and leaves the
            // remaining destination bytes as they were, and a longer one is cut at 16.
            for (var i = 0; i < this.Value.Length && i < 16; ++i)
            {
                destination[index + i] = this.Value[i];
            }
        }
    }
}
