/*
 * Holds the two one-byte min-flow thresholds and copies them unchanged to and from a two-byte
 * block, flow first and volume second; IRegister reports Register.MinFlowThreshold and a length of
 * 2.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class MinFlowThreshold : IRegister
    {
        int IRegister.DataLength => 2;

        Register IRegister.Register => Register.MinFlowThreshold;

        public byte FlowThreshold { get; }

        public byte VolumeThreshold { get; }

        public MinFlowThreshold(byte flowThreshold, byte volumeThreshold)
        {
            FlowThreshold = flowThreshold;
            VolumeThreshold = volumeThreshold;
        }

        public static MinFlowThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The index must leave room for both bytes; with index 3 the array needs at least 5
            // elements.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));

            return new MinFlowThreshold(encodedData[index], encodedData[index + 1]);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 2)
                throw new ArgumentException(nameof(index));

            // The byte order mirrors Decode: FlowThreshold at index and VolumeThreshold at index +
            // 1.
            destination[index] = FlowThreshold;
            destination[index + 1] = VolumeThreshold;
        }
    }
}
