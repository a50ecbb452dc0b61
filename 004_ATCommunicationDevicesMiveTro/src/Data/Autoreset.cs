/*
 * Describes an automatic reset setting as a 6-byte block: a two-byte period at offset 0, a
 * three-byte Events mask at offset 2 and a one-byte volume at offset 5. Decode reads these through
 * BitConverterExtension and a plain byte read. Encode writes them at the same offsets with the
 * same flag, keeping the two methods symmetric.
 */
using System;
using AT.Communication.Devices.MiveTro.Enums;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class Autoreset : IRegister
    {
        public ushort ResetPeriod { get; }
        public Events EventsToReset { get; }
        public byte ResetVolume { get; }

        /// <summary>
        /// Two plus three plus one bytes give 6.
        /// </summary>
        int IRegister.DataLength => 6;

        Register IRegister.Register => Register.Autoreset;

        public Autoreset(ushort resetPeriod, Events eventsToReset, byte resetVolume)
        {
            this.ResetPeriod = resetPeriod;
            this.EventsToReset = eventsToReset;
            this.ResetVolume = resetVolume;
        }

        public static Autoreset Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 6)
            {
                throw new ArgumentException(nameof(index));
            }

            // The Events field uses the same three-byte integer read as the standalone event
            // register, followed by an unchecked enum cast.
            return new Autoreset(
                resetPeriod: BitConverterExtension.ToUInt16(encodedData, index, true),
                eventsToReset: (Events)BitConverterExtension.ToInt32(encodedData, index + 2, 3, true),
                resetVolume: encodedData[index + 5]);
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

            BitConverterExtension.GetBytes(this.ResetPeriod, true, destination, index);
            BitConverterExtension.GetBytes((int)this.EventsToReset, 3, true, destination, index + 2);
            // Volume is the last byte of the block, after the three event bytes at offsets 2 to 4.
            destination[index + 5] = this.ResetVolume;
        }
    }
}
