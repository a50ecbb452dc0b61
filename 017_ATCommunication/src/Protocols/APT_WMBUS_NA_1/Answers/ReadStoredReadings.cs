/*
 * Decodes and encodes a 66-byte stored-readings payload. Settings sit in bytes 4 to 6, twelve
 * 4-byte pulse counts in bytes 7 to 54, a 3-byte device time at 55, and AesVerify filler in 58 to
 * 65. On decode, each count becomes a ReadingEntry whose Volume is scaled by VPerRev and whose
 * DateTime CalculateDateTime works back from the device time. The settings and DeviceDateTime must
 * therefore be decoded before the entry loop. EncryptionStartIndex stays at AnswerBase's 2.
 */
using System;

using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Answers
{
    public class ReadStoredReadings : Bases.AnswerBase
    {
        /// <summary>
        /// Index 0 holds storage number 1, the reading nearest the device time; each later index
        /// goes back one more period.
        /// </summary>
        public ReadingEntry[] ReadingPulseWeights { get; private set; }
        /// <summary>
        /// Declared as DeviceDateTime but holding a DeviceDateTime2Min; only three bytes of its
        /// Data are written on encode.
        /// </summary>
        public DeviceDateTime DeviceDateTime { get; } = new DeviceDateTime2Min();
        public ReadingsPeriod ReadingsPeriod { get; } = new ReadingsPeriod();
        public VPerRev VPerRev { get; } = new VPerRev(6);
        public ReadingDateTime ReadingDateTime { get; } = new ReadingDateTime();

        public ReadStoredReadings(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address)
            : base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xA5)
        {
            // Nothing else to do here
        }

        protected override void OnDecodeDecryptedData(byte[] data)
        {
            if (data.Length < 66)
                throw new ArgumentOutOfRangeException(nameof(data));

            // Byte 4 carries VPerRev, ReadingsPeriod and the month, and byte 6 carries day of week
            // and hour. Encoding OR-s these together, so each field object reads only its own
            // bits.
            this.VPerRev.Decode(data, 4);
            this.ReadingsPeriod.Decode(data, 4);
            this.ReadingDateTime.Month.Decode(data, 4);
            this.ReadingDateTime.DayOfMonth.Decode(data, 5);
            this.ReadingDateTime.DayOfWeek.Decode(data, 6);
            this.ReadingDateTime.Hour.Decode(data, 6);
            // This is decoded before the loop because CalculateDateTime builds every entry's
            // timestamp from it.
            this.DeviceDateTime.Decode(data, 55);

            this.ReadingPulseWeights = new ReadingEntry[12];
            // n runs 7, 11, …, 51, so the twelfth count fills bytes 51 to 54, just before the
            // device time at 55.
            for (int i = 0, n = 7; i < this.ReadingPulseWeights.Length; i++, n += 4)
            {
                ReadingEntry readingPulseWeight = new ReadingEntry();
                readingPulseWeight.NumberOfPulses.Decode(data, n);

                this.ReadingPulseWeights[i] = readingPulseWeight;

                readingPulseWeight.DateTime = this.CalculateDateTime(i + 1);
                readingPulseWeight.Volume = this.CalculateVolume((int)readingPulseWeight.NumberOfPulses.Value);
            }
        }

        /// <summary>
        /// Writes the layout OnDecodeDecryptedData reads. Fields whose Data is already set are
        /// copied without re-encoding.
        /// </summary>
        protected override byte[] OnEncodeWithoutEncryption()
        {
            byte[] data = new byte[66];

            data[0] = (byte)this.CiField;
            data[1] = this.Acc;
            data[2] = AesVerify; // Fields.DecryptionVerification1
            data[3] = AesVerify; // Fields.DecryptionVerification2

            if (this.VPerRev.Data == null)
                this.VPerRev.Encode();

            if (this.ReadingsPeriod.Data == null)
                this.ReadingsPeriod.Encode();

            if (this.ReadingDateTime.Month.Data == null)
                this.ReadingDateTime.Month.Encode();

            // The three encoded bytes are OR-ed together, so their bits must not overlap.
            data[4] = (byte)(this.VPerRev.Data[0] | this.ReadingsPeriod.Data[0] | this.ReadingDateTime.Month.Data[0]);

            if (this.ReadingDateTime.DayOfMonth.Data == null)
                this.ReadingDateTime.DayOfMonth.Encode();

            data[5] = this.ReadingDateTime.DayOfMonth.Data[0];

            if (this.ReadingDateTime.DayOfWeek.Data == null)
                this.ReadingDateTime.DayOfWeek.Encode();

            if (this.ReadingDateTime.Hour.Data == null)
                this.ReadingDateTime.Hour.Encode();

            data[6] = (byte)(this.ReadingDateTime.DayOfWeek.Data[0] | this.ReadingDateTime.Hour.Data[0]);

            // Fill ReadingPulseWeights
            int p = 7;

            if (this.ReadingPulseWeights == null)
                throw new InvalidOperationException("No readings.");

            // Fewer than 12 entries leave the remaining count slots as zero bytes.
            if (this.ReadingPulseWeights.Length > 12)
                throw new InvalidOperationException("Too many readings.");

            foreach (ReadingEntry readingPulseWeight in this.ReadingPulseWeights)
            {
                if (readingPulseWeight.NumberOfPulses.Data == null)
                    readingPulseWeight.NumberOfPulses.Encode();
                
                // Exactly four bytes are copied per entry, so each NumberOfPulses Data must hold
                // at least four.
                Array.Copy(readingPulseWeight.NumberOfPulses.Data, 0, data, p, 4);
                p += 4;
            }

            if (this.DeviceDateTime.Data == null)
                this.DeviceDateTime.Encode();

            Array.Copy(this.DeviceDateTime.Data, 0, data, 55, 3);

            // Covers bytes 58 to 65, the trailing eight bytes that VerifyDecryption checks on a
            // 66-byte payload.
            data.Fill(58, data.Length - 58, AesVerify);
            
            return data;
        }
        
        protected override void VerifyDecryption(byte[] data)
        {
            if (data[2] != AesVerify || data[3] != AesVerify)
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();

            // Counts from the array's end, which for 66 bytes means bytes 58 to 65.
            for (int i = data.Length - 8; i < data.Length; i++)
                if (data[i] != AesVerify)
                    throw ExceptionFactory.CreateInvalidEncryptionKeyException();
        }
        /// <summary>
        /// A multiplier of 10 and 2500 pulses give 10 × 2500 / 1000 = 25.
        /// </summary>
        private decimal CalculateVolume(int numberOfPulses)
        {
            return this.VPerRev.Multiplier * numberOfPulses / 1000.0m;
        }

        /// <summary>
        /// Finds the latest reading moment not after DeviceDateTime, then steps storageNumber − 1
        /// periods further back.
        /// </summary>
        private DateTime CalculateDateTime(int storageNumber)
        {
            if (storageNumber < 1)
                throw new ArgumentOutOfRangeException(nameof(storageNumber));

            // Day 0 or any day from 28 up means the last day of the month. Days 1 to 27 exist in
            // every month, so the DateTime built below is always valid.
            bool useLastDay = (byte)this.ReadingDateTime.DayOfMonth.Value == 0 || (byte)this.ReadingDateTime.DayOfMonth.Value >= 28;
            // A month outside 1 to 12 falls back to 12.
            int storedMonth = (this.ReadingDateTime.Month.Value < 1 || this.ReadingDateTime.Month.Value > 12) ? 12 : (int)this.ReadingDateTime.Month.Value;
            // Hour._23_59 maps to 23:59:59, and values above 24 map to midnight. Any other value
            // counts as whole hours, so exactly 24 adds a full day.
            TimeSpan hour = (this.ReadingDateTime.Hour.Value == Hour._23_59) ? new TimeSpan(0, 23, 59, 59) : (((byte)this.ReadingDateTime.Hour.Value) > 24) ? new TimeSpan(0, 0, 0, 0) : new TimeSpan(0, (int)this.ReadingDateTime.Hour.Value, 0, 0);
            
            switch (this.ReadingsPeriod.Value)
            {
                case Fields.Data.ReadingsPeriod.Year:
                    byte dayOfMonthYear = useLastDay ? (byte)DateTime.DaysInMonth(this.DeviceDateTime.Value.Year, storedMonth) : (byte)this.ReadingDateTime.DayOfMonth.Value;
                    DateTime dateTimeYear = new DateTime(this.DeviceDateTime.Value.Year, storedMonth, dayOfMonthYear, 0, 0, 0) + hour;

                    // For example, a device time in March with stored month June gives June of the
                    // device's year, which is later, so it moves to the previous June. Storage 3
                    // then goes back two more years.
                    if (dateTimeYear > this.DeviceDateTime.Value)
                        dateTimeYear = DateTimeExtension.AddYears(dateTimeYear, -1);
                    
                    if (storageNumber > 1)
                        dateTimeYear = DateTimeExtension.AddYears(dateTimeYear, -(storageNumber - 1));

                    return dateTimeYear;

                case Fields.Data.ReadingsPeriod.Month:
                    byte dayOfMonthMonth = useLastDay ? (byte)DateTime.DaysInMonth(this.DeviceDateTime.Value.Year, this.DeviceDateTime.Value.Month) : (byte)this.ReadingDateTime.DayOfMonth.Value;
                    DateTime dateTimeMonth = new DateTime(this.DeviceDateTime.Value.Year, this.DeviceDateTime.Value.Month, dayOfMonthMonth, 0, 0, 0) + hour;

                    // For example, a stored day of 15 while the device is on day 10 lands after
                    // the device time, so it moves to the previous month.
                    if (dateTimeMonth > this.DeviceDateTime.Value)
                        dateTimeMonth = DateTimeExtension.AddMonths(dateTimeMonth, -1);
                    
                    if (storageNumber > 1)
                        dateTimeMonth = DateTimeExtension.AddMonths(dateTimeMonth, -(storageNumber - 1));

                    return dateTimeMonth;

                case Fields.Data.ReadingsPeriod.Week:
                    DateTime dateTimeWeek = new DateTime(this.DeviceDateTime.Value.Year, this.DeviceDateTime.Value.Month, this.DeviceDateTime.Value.Day, 0, 0, 0) + hour;
                    
                    // Moves the date to the stored day of week. If that lands after the device
                    // time, it goes back one week.
                    dateTimeWeek = dateTimeWeek.Set(this.ReadingDateTime.DayOfWeek.Value);

                    if (dateTimeWeek > this.DeviceDateTime.Value)
                        dateTimeWeek = dateTimeWeek.AddWeeks(-1);

                    if (storageNumber > 1)
                        dateTimeWeek = dateTimeWeek.AddWeeks(-(storageNumber - 1));

                    return dateTimeWeek;

                case Fields.Data.ReadingsPeriod.Month1:
                    // Month1 yields default(DateTime) rather than a calculated time; any unlisted
                    // period throws.
                    return default(DateTime);

                default:
                    throw new ArgumentOutOfRangeException(nameof(ReadingsPeriod));
            }

        }
    }
}
