/*
 * Carries six one-byte readings, three detector values and the same three taken with no light, and
 * maps them to and from a 6-byte block in that order. Decode validates the buffer, then reads
 * bytes index to index+5 into the constructor. Encode writes the properties back at the same
 * offsets, so encoding a decoded instance reproduces the source bytes.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class Adc : IRegister
    {
        public byte Det1 { get; }
        public byte Det2 { get; }
        public byte Det3 { get; }
        public byte Det1NoLight { get; }
        public byte Det2NoLight { get; }
        public byte Det3NoLight { get; }

        /// <summary>
        /// Six single-byte fields, one per property, give 6.
        /// </summary>
        int IRegister.DataLength
        {
            get => 6;
        }

        Register IRegister.Register
        {
            get => Register.Adc;
        }

        public Adc(byte det1, byte det2, byte det3, byte det1NoLight, byte det2NoLight, byte det3NoLight)
        {
            this.Det1 = det1;
            this.Det2 = det2;
            this.Det3 = det3;
            this.Det1NoLight = det1NoLight;
            this.Det2NoLight = det2NoLight;
            this.Det3NoLight = det3NoLight;
        }

        public static Adc Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Bytes index through index+5 must lie inside the buffer; with a 6-byte buffer only
            // index 0 passes.
            if (index < 0 || encodedData.Length < index + 6)
            {
                throw new ArgumentException(nameof(index));
            }

            // The named arguments pin each byte offset to a property; the lit readings come first,
            // then the no-light readings.
            return new Adc(
                det1: encodedData[index],
                det2: encodedData[index + 1],
                det3: encodedData[index + 2],
                det1NoLight: encodedData[index + 3],
                det2NoLight: encodedData[index + 4],
                det3NoLight: encodedData[index + 5]);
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

            destination[index] = this.Det1;
            destination[index + 1] = this.Det2;
            destination[index + 2] = this.Det3;
            destination[index + 3] = this.Det1NoLight;
            destination[index + 4] = this.Det2NoLight;
            destination[index + 5] = this.Det3NoLight;
        }
    }
}
