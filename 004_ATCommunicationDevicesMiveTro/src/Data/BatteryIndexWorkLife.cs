/*
 * Holds a four-byte unsigned battery work-life value and derives a percentage from it at
 * construction. Decode reads four bytes with BitConverterExtension and passes them to the
 * constructor. Encode writes only the raw Value, so BatteryPercent is recomputed on each
 * construction and never stored on the wire.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class BatteryIndexWorkLife : IRegister
    {
        public uint Value { get; }

        /// <summary>
        /// The raw value divided by 10_000_000.
        /// </summary>
        public uint BatteryPercent { get; }

        int IRegister.DataLength
        {
            get => 4;
        }

        Register IRegister.Register
        {
            get => Register.BatteryIndexWorkLife;
        }

        public BatteryIndexWorkLife(uint value)
        {
            this.Value = value;
            // Integer division truncates: 1_000_000_000 gives 100, 999_999_999 gives 99, and the
            // largest uint, 4_294_967_295, gives 429, so the result is not capped at 100.
            this.BatteryPercent = value / 10_000_000;
        }

        public static BatteryIndexWorkLife Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 4)
            {
                throw new ArgumentException(nameof(index));
            }

            return new BatteryIndexWorkLife(BitConverterExtension.ToUInt32(encodedData, index, true));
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
