/*
 * Reads and writes the 50-byte decrypted body of the 0xA3 configuration answer. Bytes 0–3 are the
 * CI field, Acc and two 0x2F markers. Byte 4 packs two summer-time flags and the reset settings.
 * The remaining bytes hold serial number, date, volume, reading schedule, auto-reset periods,
 * several thresholds, battery threshold and time zone, each at a fixed offset. Several fields
 * share a byte by nibbles or bits, so decode gives them the same offset and encode ORs them
 * together. Encoding writes a field only if its Data is set, except BatteryThreshold and TimeZone,
 * which are encoded on demand.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers {
    using System;
    using Bases;
    using Fields;
    using Fields.FieldGroups;
    using Prototypes;
    using Wmbus.Data;
    using Data;

    public class ReadConfiguration : AnswerBase {
        #region Parameters

        /// <summary>
        /// Bit 0x40 of byte 4, assigned only in OnDecodeDecryptedData.
        /// </summary>
        public Boolean IsSummerTime { get; private set; }

        public Boolean IsShiftOfSummerTime { get; private set; }

        /// <summary>
        /// Low nibble of byte 4 cast to the enum, so the value is always 0–15. A nibble with no
        /// named member is still stored as that number.
        /// </summary>
        public ResetSettings ResetSettings { get; private set; }

        /// <summary>
        /// Get-only with initializers, so these field objects exist from construction and decoding
        /// fills them in place rather than replacing them.
        /// </summary>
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

        #endregion

        #region Ctor

        public ReadConfiguration(CryptoEngineBase cryptoEngine, Byte[] cryptographicKey, Address address) 
            : base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xA3) {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requires at least 50 bytes because TimeZone is read at offset 49.
        /// </summary>
        protected override void OnDecodeDecryptedData(Byte[] data) {
            if (data.Length < 50) {
                throw new ArgumentOutOfRangeException(nameof(data));
            }            
            // For example, byte 4 = 0xC3 gives IsShiftOfSummerTime true, IsSummerTime true and
            // ResetSettings 3. Bits 0x30 are not read.
            IsShiftOfSummerTime = (data[4] & 0x80) != 0;
            IsSummerTime = (data[4] & 0x40) != 0;
            ResetSettings = (ResetSettings)(Byte)(data[4] & 0x0F);
            SerialNumber.Decode(data, 5);
            DeviceDateTime.Decode(data, 9);
            // Both volume fields are given offset 13. The encoder ORs their first bytes into byte
            // 13, and NumberOfPulses continues into the following bytes up to 16.
            Volume.VPerRev.Decode(data, 13);
            Volume.NumberOfPulses.Decode(data, 13);
            // ReadingsPeriod and Month share byte 17. The encoder puts ReadingsPeriod in the high
            // nibble and ORs Month into it.
            ReadingsPeriod.Decode(data, 17);
            ReadingDateTime.Month.Decode(data, 17);
            ReadingDateTime.DayOfMonth.Decode(data, 18);
            // DayOfWeek and Hour share byte 19 in the same way, combined by OR on encode.
            ReadingDateTime.DayOfWeek.Decode(data, 19);
            ReadingDateTime.Hour.Decode(data, 19);
            AutoResetEventsPeriods.Volume.Decode(data, 20);
            AutoResetEventsPeriods.MaximumMinimumFlow.Decode(data, 21);
            AutoResetEventsPeriods.ReverseFlow.Decode(data, 22);
            AutoResetEventsPeriods.MeasurementWithoutChange.Decode(data, 23);
            AutoResetEventsPeriods.Leakage.Decode(data, 24);
            AutoResetEventsPeriods.DeviceRemoved.Decode(data, 25);
            // From here to offset 47, each threshold value is two bytes wide.
            MinimumFlowThreshold.Duration.Decode(data, 26);
            MinimumFlowThreshold.Threshold.Decode(data, 28);
            MaximumFlowThreshold.Duration.Decode(data, 30);
            MaximumFlowThreshold.Threshold.Decode(data, 32);
            ReverseVolumeThreshold.VolumeThreshold.Decode(data, 34);
            ReverseVolumeThreshold.FlowThreshold.Decode(data, 36);
            MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Decode(data, 38);
            MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Decode(data, 40);
            MeasurementWithoutChangeThreshold.Period.Decode(data, 42);
            LeakageThreshold.Duration.Decode(data, 44);
            LeakageThreshold.Threshold.Decode(data, 46);
            BatteryThreshold.Decode(data, 48);
            TimeZone.Decode(data, 49);
        }

        /// <summary>
        /// Builds the 50-byte body. The new array is all zeros, so any field whose Data is null
        /// leaves its bytes at zero.
        /// </summary>
        protected override Byte[] OnEncodeWithoutEncryption() {
            var data = new Byte[50];
            data[0] = (Byte)CiField;
            data[1] = Acc;
            data[2] = 0x2F;
            data[3] = 0x2F;
            if (IsShiftOfSummerTime) {
                data[4] |= 0x80;
            }
            if (IsSummerTime) {
                data[4] |= 0x40;
            }
            // Masking to 0x0F keeps the reset value out of the flag bits 0x80 and 0x40. For
            // example, a value of 0x12 writes only 0x02.
            data[4] |= (Byte)((Byte)ResetSettings & 0x0F);
            if (SerialNumber.Data != null) {
                // Copies exactly four bytes. Array.Copy throws ArgumentException if Data is
                // shorter than that.
                Array.Copy(SerialNumber.Data, 0, data, 5, 4);
            }
            if (DeviceDateTime.Data != null) {
                Array.Copy(DeviceDateTime.Data, 0, data, 9, 4);
            }
            var i = 13;
            if (Volume.VPerRev.Data != null) {
                // Both values are ORed into byte 13, so each must use only its own bits of that
                // byte.
                data[i] |= Volume.VPerRev.Data[0];
            }
            if (Volume.NumberOfPulses.Data != null) {
                data[i] |= Volume.NumberOfPulses.Data[0];
                // Copies everything after Data[0] starting at byte 14. A Data of length n fills 14
                // to 12+n, so n = 4 ends at 16, just before ReadingsPeriod at 17.
                Array.Copy(Volume.NumberOfPulses.Data, 1, data, i + 1, Volume.NumberOfPulses.Data.Length - 1);
            }
            i = 17;
            if (ReadingsPeriod.Data != null) {
                // Assignment, not OR, so this must come before Month is ORed in, or Month would be
                // erased. Period 0x3 with month 0x0A gives 0x3A. The byte cast drops any
                // shifted-out bits, so period 0x13 gives 0x30.
                data[i] = (Byte)(ReadingsPeriod.Data[0] << 4);
            }
            if (ReadingDateTime.Month.Data != null) {
                data[i] |= ReadingDateTime.Month.Data[0];
            }
            if (ReadingDateTime.DayOfMonth.Data != null) {
                data[i + 1] = ReadingDateTime.DayOfMonth.Data[0];
            }
            if (ReadingDateTime.DayOfWeek.Data != null) {
                // DayOfWeek is assigned and Hour is ORed afterwards, so the same order dependency
                // holds for byte 19.
                data[i + 2] = ReadingDateTime.DayOfWeek.Data[0];
            }
            if (ReadingDateTime.Hour.Data != null) {
                data[i + 2] |= ReadingDateTime.Hour.Data[0];
            }
            // i is reset at each group start so that i + k lands on the same offsets the decoder
            // uses.
            i = 20;
            if (AutoResetEventsPeriods.Volume.Data != null) {
                data[i] = AutoResetEventsPeriods.Volume.Data[0];
            }
            if (AutoResetEventsPeriods.MaximumMinimumFlow.Data != null) {
                data[i + 1] = AutoResetEventsPeriods.MaximumMinimumFlow.Data[0];
            }
            if (AutoResetEventsPeriods.ReverseFlow.Data != null) {
                data[i + 2] = AutoResetEventsPeriods.ReverseFlow.Data[0];
            }
            if (AutoResetEventsPeriods.MeasurementWithoutChange.Data != null) {
                data[i + 3] = AutoResetEventsPeriods.MeasurementWithoutChange.Data[0];
            }
            if (AutoResetEventsPeriods.Leakage.Data != null) {
                data[i + 4] = AutoResetEventsPeriods.Leakage.Data[0];
            }
            if (AutoResetEventsPeriods.DeviceRemoved.Data != null) {
                data[i + 5] = AutoResetEventsPeriods.DeviceRemoved.Data[0];
            }
            i = 26;
            if (MinimumFlowThreshold.Duration.Data != null) {
                // Two bytes are copied in Data order. Data must hold at least two bytes, or
                // indexing throws IndexOutOfRangeException.
                data[i] = MinimumFlowThreshold.Duration.Data[0];
                data[i + 1] = MinimumFlowThreshold.Duration.Data[1];
            }
            if (MinimumFlowThreshold.Threshold.Data != null) {
                data[i + 2] = MinimumFlowThreshold.Threshold.Data[0];
                data[i + 3] = MinimumFlowThreshold.Threshold.Data[1];
            }
            i = 30;
            if (MaximumFlowThreshold.Duration.Data != null) {
                data[i] = MaximumFlowThreshold.Duration.Data[0];
                data[i + 1] = MaximumFlowThreshold.Duration.Data[1];
            }
            if (MaximumFlowThreshold.Threshold.Data != null) {
                data[i + 2] = MaximumFlowThreshold.Threshold.Data[0];
                data[i + 3] = MaximumFlowThreshold.Threshold.Data[1];
            }
            i = 34;
            if (ReverseVolumeThreshold.VolumeThreshold.Data != null) {
                data[i] = ReverseVolumeThreshold.VolumeThreshold.Data[0];
                data[i + 1] = ReverseVolumeThreshold.VolumeThreshold.Data[1];
            }
            if (ReverseVolumeThreshold.FlowThreshold.Data != null) {
                data[i + 2] = ReverseVolumeThreshold.FlowThreshold.Data[0];
                data[i + 3] = ReverseVolumeThreshold.FlowThreshold.Data[1];
            }
            i = 38;
            if (MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data != null) {
                data[i] = MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data[0];
                data[i + 1] = MeasurementWithoutChangeThreshold.VolumeDuringTheDay.Data[1];
            }
            if (MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data != null) {
                data[i + 2] = MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data[0];
                data[i + 3] = MeasurementWithoutChangeThreshold.VolumeDuringPeriod.Data[1];
            }
            if (MeasurementWithoutChangeThreshold.Period.Data != null) {
                data[i + 4] = MeasurementWithoutChangeThreshold.Period.Data[0];
                data[i + 5] = MeasurementWithoutChangeThreshold.Period.Data[1];
            }
            i = 44;
            if (LeakageThreshold.Duration.Data != null) {
                data[i] = LeakageThreshold.Duration.Data[0];
                data[i + 1] = LeakageThreshold.Duration.Data[1];
            }
            if (LeakageThreshold.Threshold.Data != null) {
                data[i + 2] = LeakageThreshold.Threshold.Data[0];
                data[i + 3] = LeakageThreshold.Threshold.Data[1];
            }
            // Unlike the fields above, BatteryThreshold and TimeZone are encoded on demand, so
            // bytes 48 and 49 are always written.
            if (BatteryThreshold.Data == null) {
                BatteryThreshold.Encode();
            }
            data[48] = BatteryThreshold.Data[0];
            if (TimeZone.Data == null) {
                TimeZone.Encode();
            }
            data[49] = TimeZone.Data[0];
            return data;
        }

        /// <summary>
        /// Same marker check as the other answers: bytes 2 and 3 must both be 0x2F, or the key is
        /// reported invalid through ExceptionFactory.
        /// </summary>
        protected override void VerifyDecryption(Byte[] data) {
            if (data[2] != 0x2F || data[3] != 0x2F) {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
        }

        #endregion
    }
}
