/*
 * Holds a minimum and maximum byte for each of three detectors and converts them to and from a
 * 6-byte block. On the wire each detector's pair appears as maximum then minimum, so the block
 * reads Det1Max, Det1Min, Det2Max, Det2Min, Det3Max, Det3Min, while the constructor takes the
 * minimum first. Decode and Encode use the same order, so a decoded value encodes back to
 * identical bytes. The factory record decodes and encodes this block inside its own layout.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class AdcRange : IRegister
    {
        public byte Det1Min { get; }
        public byte Det1Max { get; }
        public byte Det2Min { get; }
        public byte Det2Max { get; }
        public byte Det3Min { get; }
        public byte Det3Max { get; }

        int IRegister.DataLength
        {
            get => 6;
        }

        Register IRegister.Register
        {
            get => Register.AdcRange;
        }

        public AdcRange(byte det1Min, byte det1Max, byte det2Min, byte det2Max, byte det3Min, byte det3Max)
        {
            this.Det1Min = det1Min;
            this.Det1Max = det1Max;
            this.Det2Min = det2Min;
            this.Det2Max = det2Max;
            this.Det3Min = det3Min;
            this.Det3Max = det3Max;
        }

        public static AdcRange Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 6)
            {
                throw new ArgumentException(nameof(index));
            }

            // The named arguments let the byte order differ from the constructor's parameter
            // order: byte 0 feeds det1Max, byte 1 feeds det1Min, and so on.
            return new AdcRange(
                det1Max: encodedData[index],
                det1Min: encodedData[index + 1],
                det2Max: encodedData[index + 2],
                det2Min: encodedData[index + 3],
                det3Max: encodedData[index + 4],
                det3Min: encodedData[index + 5]);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 6)
            {
                throw new ArgumentException(nameof(index));
            }

            // Maximum precedes minimum for each detector, matching Decode; swapping these pairs
            // would exchange the limits on the next read.
            destination[index] = this.Det1Max;
            destination[index + 1] = this.Det1Min;
            destination[index + 2] = this.Det2Max;
            destination[index + 3] = this.Det2Min;
            destination[index + 4] = this.Det3Max;
            destination[index + 5] = this.Det3Min;
        }
    }
}
