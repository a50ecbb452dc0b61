/*
 * Holds a four-byte unsigned value and converts it to and from four bytes with
 * BitConverterExtension, using the same flag in both directions. Unlike BatteryIndexWorkLife it
 * derives nothing from the value, and the register it reports through IRegister is
 * BatteryIndexWorkLife.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class BatteryLifeIndicator : IRegister
    {
        public uint Value { get; }

        int IRegister.DataLength
        {
            get => 4;
        }

        Register IRegister.Register
        {
            get => Register.BatteryIndexWorkLife;
        }

        public BatteryLifeIndicator(uint value)
        {
            this.Value = value;
        }

        public static BatteryLifeIndicator Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // A negative index, or fewer than four bytes from index, is rejected before the read.
            if (index < 0 || encodedData.Length < index + 4)
            {
                throw new ArgumentException(nameof(index));
            }

            return new BatteryLifeIndicator(BitConverterExtension.ToUInt32(encodedData, index, true));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 4)
            {
                throw new ArgumentException(nameof(index));
            }

            BitConverterExtension.GetBytes(this.Value, true, destination, index);
        }
    }
}
