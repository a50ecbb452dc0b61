/*
 * Stores one threshold byte per detector and maps the three to and from a 3-byte block, with Det1
 * at the given index, then Det2 and Det3. Decode checks that three bytes are available before
 * reading, and Encode applies the same check before writing. Both therefore throw an exception
 * rather than touch a partial range.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class AdcThreshold : IRegister
    {
        public byte Det1 { get; }
        public byte Det2 { get; }
        public byte Det3 { get; }

        int IRegister.DataLength
        {
            get => 3;
        }

        Register IRegister.Register
        {
            get => Register.AdcThreshold;
        }

        public AdcThreshold(byte det1, byte det2, byte det3)
        {
            this.Det1 = det1;
            this.Det2 = det2;
            this.Det3 = det3;
        }

        public static AdcThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // A negative index, or fewer than three bytes from index to the end, is rejected; for
            // a 5-byte buffer the highest valid index is 2.
            if (index < 0 || encodedData.Length < index + 3)
            {
                throw new ArgumentException(nameof(index));
            }

            return new AdcThreshold(
                det1: encodedData[index],
                det2: encodedData[index + 1],
                det3: encodedData[index + 2]);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 3)
            {
                throw new ArgumentException(nameof(index));
            }

            destination[index] = this.Det1;
            destination[index + 1] = this.Det2;
            destination[index + 2] = this.Det3;
        }
    }
}
