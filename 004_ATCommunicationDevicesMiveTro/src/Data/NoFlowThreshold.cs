/*
 * Holds three one-byte no-flow settings and copies them unchanged to and from a three-byte block
 * in the order VolumePerDay, VolumePerMeasurement, MeasurementTime; IRegister reports
 * Register.NoFlowThreshold and a length of 3.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class NoFlowThreshold : IRegister
    {
        int IRegister.DataLength => 3;

        Register IRegister.Register => Register.NoFlowThreshold;

        public byte VolumePerDay { get; }

        public byte VolumePerMeasurement { get; }

        public byte MeasurementTime { get; }

        public NoFlowThreshold(byte volumePerDay, byte volumePerMeasurement, byte measurementTime)
        {
            VolumePerDay = volumePerDay;
            VolumePerMeasurement = volumePerMeasurement;
            MeasurementTime = measurementTime;
        }

        public static NoFlowThreshold Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Rejects null, a negative index and any start that leaves fewer than three bytes;
            // index 8 needs an array of at least 11 elements.
            if (index < 0 || encodedData.Length < index + 3)
                throw new ArgumentException(nameof(index));

            return new NoFlowThreshold(encodedData[index], encodedData[index + 1], encodedData[index + 2]);
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 3)
                throw new ArgumentException(nameof(index));

            // The write order mirrors the Decode argument order; changing one without the other
            // would swap settings on a round trip.
            destination[index] = VolumePerDay;
            destination[index + 1] = VolumePerMeasurement;
            destination[index + 2] = MeasurementTime;
        }
    }
}
