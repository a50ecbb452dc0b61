using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.LowBatteryVoltageThreshold" /> encoder and decoder.
    /// </summary>
    public class LowBatteryVoltageThreshold : IRegister
    {
        /// <summary>
        /// Two single-byte thresholds, V1 at the offset and V2 right after it.
        /// </summary>
        int IRegister.DataLength => 2;

        Register IRegister.Register => Register.LowBatteryVoltageThreshold;

        /// <summary>
        /// Threshold voltage 1.
        /// </summary>
        public byte ThresholdV1 { get; }

        /// <summary>
        /// Threshold voltage 2.
        /// </summary>
        public byte ThresholdV2 { get; }

        /// <summary>
        /// Creates new instance of the <see cref="LowBatteryVoltageThreshold" />.
        /// </summary>
        /// <param name="thresholdV1">Threshold voltage 1.</param>
        /// <param name="thresholdV2">Threshold voltage 2.</param>
        public LowBatteryVoltageThreshold(byte thresholdV1, byte thresholdV2)
        {
            ThresholdV1 = thresholdV1;
            ThresholdV2 = thresholdV2;
        }

        /// <summary>
        /// Decodes <see cref="Register.LowBatteryVoltageThreshold" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="LowBatteryVoltageThreshold" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static LowBatteryVoltageThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Both bytes are checked before reading, so a buffer ending one byte after the offset
            // is rejected.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // Bytes are taken raw with no voltage scaling applied here. Each threshold is 0..255
            // in device units.
            return new LowBatteryVoltageThreshold(encodedData[index], encodedData[index + 1]);
        }

        /// <summary>
        /// Encodes <see cref="Register.LowBatteryVoltageThreshold" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // Same order as Decode, so swapping these lines would swap V1 and V2 on the next read.
            destination[index] = ThresholdV1;
            destination[index + 1] = ThresholdV2;
        }
    }
}
