/*
 * Holds the manufacturer's factory record and converts it to and from a fixed 45-byte block.
 * Decode checks the length once, then reads each field at a fixed offset: integers through
 * BitConverterExtension, the key as a 16-byte sub-array, single bytes directly, and the two
 * detector blocks through AdcRange.Decode and FactoryAdcThreshold.Decode. Encode writes the same
 * fields at the same offsets, so the offsets in both methods must change together. The constructor
 * rejects a null key and null detector blocks, which lets Encode dereference them without further
 * checks.
 */
using System;
using AT.Communication.Devices.MiveTro.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.ManufacturerSpecificStructures
{
    public class Factory
    {
        public uint Pid { get; private set; }

        public int QuartzCorrection { get; private set; }

        public int RadioCorrection { get; private set; }

        public ushort AccessCode { get; private set; }

        public byte[] AesKey { get; private set; }

        public byte BatteryType { get; private set; }

        public byte Version { get; private set; }

        public ushort BatEnergy { get; private set; }

        public sbyte TemperatureOffset { get; private set; }

        public byte StartWorkModeVolume { get; private set; }

        public AdcRange OptoDetectorsThresholdsRanges { get; private set; }

        /// <summary>
        /// Read from and written to the last three bytes of the block, offsets 42 to 44.
        /// </summary>
        public FactoryAdcThreshold DetectorsTresholdsFactory { get; private set; }

        public Factory(
            uint pid,
            int quartzCorrection,
            int radioCorrection,
            ushort accessCode,
            byte[] aesKey,
            byte batteryType,
            byte version,
            ushort batEnergy,
            sbyte temperatureOffset,
            byte startWorkModeVolume,
            AdcRange optoDetectorsThresholdsRanges,
            FactoryAdcThreshold detectorsTresholdsFactory)
        {
            // The key length is not checked here; Encode copies the whole array starting at offset
            // 14.
            if (aesKey == null)
            {
                throw new ArgumentNullException("aesKey");
            }

            if (optoDetectorsThresholdsRanges == null)
            {
                throw new ArgumentNullException("optoDetectorsThresholdsRanges");
            }

            if (detectorsTresholdsFactory == null)
            {
                throw new ArgumentNullException("detectorsTresholdsFactory");
            }

            this.Pid = pid;
            this.QuartzCorrection = quartzCorrection;
            this.RadioCorrection = radioCorrection;
            this.AccessCode = accessCode;
            this.AesKey = aesKey;
            this.BatteryType = batteryType;
            this.Version = version;
            this.BatEnergy = batEnergy;
            this.TemperatureOffset = temperatureOffset;
            this.StartWorkModeVolume = startWorkModeVolume;
            this.OptoDetectorsThresholdsRanges = optoDetectorsThresholdsRanges;
            this.DetectorsTresholdsFactory = detectorsTresholdsFactory;
        }

        public static Factory Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Layout: Pid 0–3, QuartzCorrection 4–7, RadioCorrection 8–11, AccessCode 12–13, key
            // 14–29, BatteryType 30, Version 31, BatEnergy 32–33, TemperatureOffset 34,
            // StartWorkModeVolume 35, detector ranges 36–41 and factory thresholds 42–44, for 45
            // bytes in total.
            if (index < 0 || encodedData.Length < index + 45)
            {
                throw new ArgumentException("index");
            }

            // The single 45-byte check above covers every nested read; for example,
            // AdcRange.Decode at offset 36 needs bytes up to 41, which are inside the block.
            return new Factory(
                pid: BitConverterExtension.ToUInt32(encodedData, index, true),
                quartzCorrection: BitConverterExtension.ToInt32(encodedData, index + 4, true),
                radioCorrection: BitConverterExtension.ToInt32(encodedData, index + 8, true),
                accessCode: BitConverterExtension.ToUInt16(encodedData, index + 12, true),
                aesKey: ArrayExtension.GetSubArray(encodedData, index + 14, 16),
                batteryType: encodedData[index + 30],
                version: encodedData[index + 31],
                batEnergy: BitConverterExtension.ToUInt16(encodedData, index + 32, true),
                temperatureOffset: (sbyte)encodedData[index + 34],
                startWorkModeVolume: encodedData[index + 35],
                optoDetectorsThresholdsRanges: AdcRange.Decode(encodedData, index + 36),
                detectorsTresholdsFactory: FactoryAdcThreshold.Decode(encodedData, index + 42)
                );
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (index < 0 || destination.Length < index + 45)
            {
                throw new ArgumentException("index");
            }

            BitConverterExtension.GetBytes(this.Pid, true, destination, index);
            BitConverterExtension.GetBytes(this.QuartzCorrection, true, destination, index + 4);
            BitConverterExtension.GetBytes(this.RadioCorrection, true, destination, index + 8);
            BitConverterExtension.GetBytes(this.AccessCode, true, destination, index + 12);
            // A 16-byte key fills offsets 14 to 29 exactly; the key's length decides how many
            // bytes are written.
            this.AesKey.CopyTo(destination, index + 14);
            destination[index + 30] = this.BatteryType;
            destination[index + 31] = this.Version;
            BitConverterExtension.GetBytes(this.BatEnergy, true, destination, index + 32);
            // The signed offset is stored as its two's-complement byte, so -2 becomes 0xFE, and
            // the sbyte cast in Decode turns it back into -2.
            destination[index + 34] = (byte)this.TemperatureOffset;
            destination[index + 35] = this.StartWorkModeVolume;
            // Writes maximum then minimum for each detector at offsets 36 to 41, in the order
            // AdcRange defines.
            this.OptoDetectorsThresholdsRanges.Encode(destination, index + 36);
            this.DetectorsTresholdsFactory.Encode(destination, index + 42);
        }
    }
}
