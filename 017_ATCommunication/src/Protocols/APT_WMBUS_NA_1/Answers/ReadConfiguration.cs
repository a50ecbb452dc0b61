/*
 * Builds and parses the 50-byte plain payload of a configuration answer with CI field
 * ManufacturerSpecyfic_0xA3. It covers summer-time flags and reset settings, serial number, device
 * date-time, volume settings, reading schedule, six auto-reset periods, several two-byte
 * thresholds, a battery threshold and a time zone. Decoding hands the buffer to each field at a
 * fixed offset, with some fields sharing a byte. Encoding rebuilds the same layout and merges
 * shared bytes with OR. Most fields are copied only when their Data is already set, otherwise
 * leaving zeros, but BatteryThreshold and TimeZone are encoded on demand.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Answers.Bases;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Prototypes;
using TimeZone = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.TimeZone;
using LeakageThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.LeakageThreshold;
using MaximumFlowThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.MaximumFlowThreshold;
using MinimumFlowThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.MinimumFlowThreshold;
using ReverseVolumeThreshold = AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups.ReverseVolumeThreshold;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers
{
    public class ReadConfiguration : AnswerBase
    {
        /// <summary>
        /// These three are plain values rather than field objects. Decode unpacks them from byte 4
        /// with masks, and encode packs them back the same way.
        /// </summary>
        public Boolean IsSummerTime { get; private set; }

        public Boolean IsShiftOfSummerTime { get; private set; }

        public ResetSettings ResetSettings { get; private set; }

        public SerialNumber SerialNumber { get; } = new SerialNumber();

        public DeviceDateTime DeviceDateTime { get; } = new DeviceDateTime();

        public Volume Volume { get; } = new Volume();

        public ReadingsPeriod ReadingsPeriod { get; } = new ReadingsPeriod();

        public ReadingDateTime ReadingDateTime { get; } = new ReadingDateTime();

        public AutoResetEventsPeriods AutoResetEventsPeriods { get; } = new AutoResetEventsPeriods();

        public MinimumFlowThreshold MinimumFlowThreshold { get; } = new MinimumFlowThreshold();

        public MaximumFlowThreshold MaximumFlowThreshold { get; } = new MaximumFlowThreshold();

        public ReverseVolumeThreshold ReverseVolumeThreshold { get; } = new ReverseVolumeThreshold();

        public MeasurementWithoutChangeThreshold MeasurementWithoutChangeThreshold { get; } = new MeasurementWithoutChangeThreshold();

        public LeakageThreshold LeakageThreshold { get; } = new LeakageThreshold();

        public BatteryThreshold BatteryThreshold { get; } = new BatteryThreshold();

        public TimeZone TimeZone { get; } = new TimeZone();

        /// <summary>
        /// Passes the crypto engine, key and address to AnswerBase with CI field
        /// ManufacturerSpecyfic_0xA3.
        /// </summary>
        public ReadConfiguration(CryptoEngineBase cryptoEngine, Byte[] cryptographicKey, Address address) : base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xA3) {}
        
        protected override void OnDecodeDecryptedData(Byte[] data)
        {
            // The full 50 bytes are required because the last field, TimeZone, sits at offset 49.
            if(data.Length < 50)
                throw new ArgumentOutOfRangeException(nameof(data));

            // In byte 4, bit 7 is the summer-time shift flag, bit 6 the summer-time flag and the
            // low nibble the reset settings; bits 4 and 5 are ignored. Example: 0xC3 gives both
            // flags true and ResetSettings 3.
            this.IsShiftOfSummerTime = (data[4] & 0X80) != 0;
            this.IsSummerTime = (data[4] & 0X40) != 0;
            this.ResetSettings = (ResetSettings)(data[4] & 0X0F);

            // Serial number occupies bytes 5 to 8 and device date-time bytes 9 to 12, four bytes
            // each, matching the copies in the encoder.
            this.SerialNumber.Decode(data, 5);
            this.DeviceDateTime.Decode(data, 9);

            // VPerRev and NumberOfPulses both decode from byte 13. The encoder ORs both first
            // bytes into 13 and places the rest of NumberOfPulses from byte 14, so this slot runs
            // to 16.
            this.Volume.VPerRev.Decode(data, 13);
            this.Volume.NumberOfPulses.Decode(data, 13);

            // Byte 17 is shared by ReadingsPeriod (upper nibble when encoding) and Month, and byte
            // 19 by DayOfWeek and Hour.
            this.ReadingsPeriod.Decode(data, 17);
            this.ReadingDateTime.Month.Decode(data, 17);
            this.ReadingDateTime.DayOfMonth.Decode(data, 18);
            this.ReadingDateTime.DayOfWeek.Decode(data, 19);
            this.ReadingDateTime.Hour.Decode(data, 19);

            // Six one-byte auto-reset periods sit at offsets 20 to 25.
            this.AutoResetEventsPeriods.Volume.Decode(data, 20);
            this.AutoResetEventsPeriods.MaximumMinimumFlow.Decode(data, 21);
            this.AutoResetEventsPeriods.ReverseFlow.Decode(data, 22);
            this.AutoResetEventsPeriods.MeasurementWithoutChange.Decode(data, 23);
            this.AutoResetEventsPeriods.Leakage.Decode(data, 24);
            this.AutoResetEventsPeriods.DeviceRemoved.Decode(data, 25);

            // Every value from 26 to 47 is two bytes. Minimum flow, maximum flow and leakage each
            // store Duration then Threshold, reverse volume stores volume then flow, and
            // measurement without change stores three values at 38 to 43.
            this.MinimumFlowThreshold.Duration.Decode(data, 26);
            this.MinimumFlowThreshold.Threshold.Decode(data, 28);

            this.MaximumFlowThreshold.Duration.Decode(data, 30);
            this.MaximumFlowThreshold.Threshold.Decode(data, 32);

            this.ReverseVolumeThreshold.VolumeThreshold.Decode(data, 34);
            this.ReverseVolumeThreshold.FlowThreshold.Decode(data, 36);

            this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Decode(data, 38);
            this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Decode(data, 40);
            this.MeasurementWithoutChangeThreshold.Period.Decode(data, 42);

            this.LeakageThreshold.Duration.Decode(data, 44);
            this.LeakageThreshold.Threshold.Decode(data, 46);

            // Battery threshold and time zone are single bytes at 48 and 49.
            this.BatteryThreshold.Decode(data, 48);

            this.TimeZone.Decode(data, 49);
        }

        protected override Byte[] OnEncodeWithoutEncryption()
        {
            // The buffer starts zero-filled, so any field skipped below because its Data is null
            // stays zero in the output.
            var data = new Byte[50];

            data[0] = (Byte)base.CiField;
            data[1] = base.Acc;
            data[2] = AesVerify;
            data[3] = AesVerify;

            // Byte 4 is built by OR from zero, so bits 4 and 5 always stay clear.
            if(this.IsShiftOfSummerTime)
                data[4] |= 0X80;

            if(this.IsSummerTime)
                data[4] |= 0X40;

            // Masking keeps ResetSettings in the low nibble so it cannot touch the flag bits. A
            // value of 0x13 is written as 3.
            data[4] |= (Byte)((Byte)this.ResetSettings & 0X0F);
            
            // Exactly four bytes are copied, so Data must hold at least four, and any extra bytes
            // are left out.
            if(this.SerialNumber.Data != null)
                Array.Copy(this.SerialNumber.Data, 0, data, 5, 4);

            if(this.DeviceDateTime.Data != null)
                Array.Copy(this.DeviceDateTime.Data, 0, data, 9, 4);

            // pos is reset to a literal start offset before each block, so a block's position
            // never depends on the previous one.
            var pos = 13;

            if(this.Volume.VPerRev.Data != null)
                data[pos] |= this.Volume.VPerRev.Data[0];

            // The first NumberOfPulses byte is merged into byte 13 alongside VPerRev. Its
            // remaining Data.Length - 1 bytes follow from byte 14.
            if(this.Volume.NumberOfPulses.Data != null)
            {
                data[pos] |= this.Volume.NumberOfPulses.Data[0];
                Array.Copy(this.Volume.NumberOfPulses.Data, 1, data, pos + 1, this.Volume.NumberOfPulses.Data.Length - 1);
            }

            pos = 17;

            // ReadingsPeriod is shifted into the upper nibble with plain assignment, which must
            // happen before Month is ORed in. The Byte cast drops bits shifted past eight.
            // Example: 0x02 with Month 0x05 gives 0x25, while 0x12 becomes 0x20 before the OR.
            if(this.ReadingsPeriod.Data != null)
                data[pos] = (Byte)(this.ReadingsPeriod.Data[0] << 4);

            if(this.ReadingDateTime.Month.Data != null)
                data[pos] |= this.ReadingDateTime.Month.Data[0];

            if(this.ReadingDateTime.DayOfMonth.Data != null)
                data[pos + 1] = this.ReadingDateTime.DayOfMonth.Data[0];

            // DayOfWeek is assigned before Hour is ORed into the same byte 19. Reversing the order
            // would erase the hour bits.
            if(this.ReadingDateTime.DayOfWeek.Data != null)
                data[pos + 2] = this.ReadingDateTime.DayOfWeek.Data[0];

            if(this.ReadingDateTime.Hour.Data != null)
                data[pos + 2] |= this.ReadingDateTime.Hour.Data[0];

            pos = 20;

            // Each auto-reset period writes only its first Data byte.
            if(this.AutoResetEventsPeriods.Volume.Data != null)
                data[pos] = this.AutoResetEventsPeriods.Volume.Data[0];

            if(this.AutoResetEventsPeriods.MaximumMinimumFlow.Data != null)
                data[pos + 1] = this.AutoResetEventsPeriods.MaximumMinimumFlow.Data[0];

            if(this.AutoResetEventsPeriods.ReverseFlow.Data != null)
                data[pos + 2] = this.AutoResetEventsPeriods.ReverseFlow.Data[0];

            if(this.AutoResetEventsPeriods.MeasurementWithoutChange.Data != null)
                data[pos + 3] = this.AutoResetEventsPeriods.MeasurementWithoutChange.Data[0];

            if(this.AutoResetEventsPeriods.Leakage.Data != null)
                data[pos + 4] = this.AutoResetEventsPeriods.Leakage.Data[0];

            if(this.AutoResetEventsPeriods.DeviceRemoved.Data != null)
                data[pos + 5] = this.AutoResetEventsPeriods.DeviceRemoved.Data[0];

            pos = 26;

            // Two-byte values are copied byte by byte in Data order, so every Data set here needs
            // at least two bytes.
            if(this.MinimumFlowThreshold.Duration.Data != null)
            {
                data[pos] = this.MinimumFlowThreshold.Duration.Data[0];
                data[pos + 1] = this.MinimumFlowThreshold.Duration.Data[1];
            }

            if(this.MinimumFlowThreshold.Threshold.Data != null)
            {
                data[pos + 2] = this.MinimumFlowThreshold.Threshold.Data[0];
                data[pos + 3] = this.MinimumFlowThreshold.Threshold.Data[1];
            }

            pos = 30;

            if(this.MaximumFlowThreshold.Duration.Data != null)
            {
                data[pos] = this.MaximumFlowThreshold.Duration.Data[0];
                data[pos + 1] = this.MaximumFlowThreshold.Duration.Data[1];
            }

            if(this.MaximumFlowThreshold.Threshold.Data != null)
            {
                data[pos + 2] = this.MaximumFlowThreshold.Threshold.Data[0];
                data[pos + 3] = this.MaximumFlowThreshold.Threshold.Data[1];
            }

            pos = 34;

            if(this.ReverseVolumeThreshold.VolumeThreshold.Data != null)
            {
                data[pos] = this.ReverseVolumeThreshold.VolumeThreshold.Data[0];
                data[pos + 1] = this.ReverseVolumeThreshold.VolumeThreshold.Data[1];
            }

            if(this.ReverseVolumeThreshold.FlowThreshold.Data != null)
            {
                data[pos + 2] = this.ReverseVolumeThreshold.FlowThreshold.Data[0];
                data[pos + 3] = this.ReverseVolumeThreshold.FlowThreshold.Data[1];
            }

            pos = 38;

            if(this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data != null)
            {
                data[pos] = this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data[0];
                data[pos + 1] = this.MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data[1];
            }

            if(this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data != null)
            {
                data[pos + 2] = this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data[0];
                data[pos + 3] = this.MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data[1];
            }

            if(this.MeasurementWithoutChangeThreshold.Period.Data != null)
            {
                data[pos + 4] = this.MeasurementWithoutChangeThreshold.Period.Data[0];
                data[pos + 5] = this.MeasurementWithoutChangeThreshold.Period.Data[1];
            }

            pos = 44;

            if(this.LeakageThreshold.Duration.Data != null)
            {
                data[pos] = this.LeakageThreshold.Duration.Data[0];
                data[pos + 1] = this.LeakageThreshold.Duration.Data[1];
            }

            if(this.LeakageThreshold.Threshold.Data != null)
            {
                data[pos + 2] = this.LeakageThreshold.Threshold.Data[0];
                data[pos + 3] = this.LeakageThreshold.Threshold.Data[1];
            }

            // Unlike the fields above, battery threshold and time zone are encoded when Data is
            // null. Bytes 48 and 49 therefore always come from these fields instead of defaulting
            // to zero.
            if(this.BatteryThreshold.Data == null)
                this.BatteryThreshold.Encode();

            data[48] = this.BatteryThreshold.Data[0];

            if(this.TimeZone.Data == null)
                this.TimeZone.Encode();

            data[49] = this.TimeZone.Data[0];

            return data;
        }

        protected override void VerifyDecryption(Byte[] data)
        {
            // Both AesVerify bytes must come out of decryption unchanged; otherwise the key is
            // reported as invalid.
            if(data[2] != AesVerify || data[3] != AesVerify)
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
        }
    }
}
