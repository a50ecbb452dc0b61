using System;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// RadioFactoryProfile - Factory profile. This register shows the factory channels and power settings
    /// of the RF module. The register is read-only at all times. To change the frequency
    /// and power settings, use the FrequencyIndex, FrequencyList and Power registers.
    /// </summary>
    public class RadioFactoryProfile : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // The register spans three bytes in a fixed order: TX channel, RX channel, then output
            // power.
            get { return 3; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.RadioFactoryProfile; }
        }
        /// <summary>
        /// Indicates the default frequency used by RF module for TX. This can be changed using the
        /// FrequencyIndex register to any factory or protected OMS standard, frequency (except channel 28).
        /// </summary>
        public byte TxFrequency { get; }
        /// <summary>
        /// Indicates the default frequency used by RF module for RX.
        /// This can be changed using the FrequencyIndex register to any factory or protected OMS standard frequency.
        /// </summary>
        public byte RxFrequency { get; }
        /// <summary>
        /// Indicates the initial output power used by RF module.
        /// Power can be changed using the RAdioPower register register by writing format specified in there to any value within
        /// limits specified.
        /// </summary>
        public sbyte Power { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="txFrequency">frequency for radio transmit measured by 0.1 MHz from 868.0 MHz</param>
        /// <param name="rxFrequency">frequency for radio receive measured by 0.1 MHz from 868.0 MHz</param>
        /// <param name="power">power for output signal in dBm</param>
        public RadioFactoryProfile(byte txFrequency, byte rxFrequency, sbyte power)
        {
            this.TxFrequency = txFrequency;
            this.RxFrequency = rxFrequency;
            this.Power = power;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static RadioFactoryProfile Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // A throwaway instance is built only to read DataLength through the explicit
            // interface. Index plus three must fit inside the array, and a negative index is
            // rejected before any byte is read.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new RadioFactoryProfile(0, 0, 0))).DataLength)
                throw new ArgumentException(nameof(index));

            var txFrequency = encodedData[index];
            var rxFrequency = encodedData[index + 1];
            // Power is signed dBm held in one byte. The cast reinterprets the bit pattern, so a
            // raw 0xF6 reads as -10 rather than 246.
            var power = (sbyte)encodedData[index + 2];
            return new RadioFactoryProfile(txFrequency, rxFrequency, power);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            destination[index] = this.TxFrequency;
            destination[index + 1] = this.RxFrequency;
            // Casting back to byte keeps the same bit pattern, so -10 is written as 0xF6 and
            // Decode returns -10 again.
            destination[index + 2] = (byte)this.Power;
        }
    }
}
