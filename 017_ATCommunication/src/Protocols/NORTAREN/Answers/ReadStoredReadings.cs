/*
 * Decodes and encodes a 66-byte answer of stored pulse readings and turns each reading into a
 * volume and a timestamp. Bytes 2–3 and 58–65 are 0x2F markers that VerifyDecryption checks. Bytes
 * 4–6 pack VPerRev, the readings period and the reading month, day, weekday and hour. Bytes 7–54
 * hold twelve 4-byte pulse counts and bytes 55–57 the device clock. Each entry's time is worked
 * back from the device clock by its storage number, one period per step, and its volume comes from
 * VPerRev's multiplier. For that reason both are decoded before the readings loop.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Answers.Bases;
using AT.Communication.Protocols.NORTAREN.Data;
using AT.Communication.Protocols.NORTAREN.Fields.Data;
using AT.Communication.Protocols.NORTAREN.Fields.FieldGroups;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;

namespace AT.Communication.Protocols.NORTAREN.Answers
{
    public class ReadStoredReadings : AnswerBase
    {
        public AT.Communication.Protocols.NORTAREN.Fields.DeviceDateTime DeviceDateTime { get; } = new Fields.DeviceDateTime2Min();
        public Fields.ReadingsPeriod ReadingsPeriod { get; } = new Fields.ReadingsPeriod();
        public Fields.VPerRev VPerRev { get; } = new Fields.VPerRev(6);
        public Fields.FieldGroups.ReadingDateTime ReadingDateTime { get; } = new Fields.FieldGroups.ReadingDateTime();

        public ReadStoredReadings(CryptoEngineBase cryptoEngine,
            byte[] cryptographicKey,
            Address address)
            : base(cryptoEngine, cryptographicKey, address, 0, CiFieldTypes.ManufacturerSpecyfic_0xA5)
        { }


        #region AnswerBase

        /// <summary>
        /// Requires 66 bytes. The device clock at 55 is decoded before the loop because
        /// CalculateDateTime reads it for every entry.
        /// </summary>
        protected override void OnDecodeDecryptedData(byte[] data)
        {
            if (data.Length < 66)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Byte 4 is shared by VPerRev, ReadingsPeriod and the reading month; byte 6 is shared
            // by the weekday and hour.
            this.VPerRev.Decode(data, index: 4);

            this.ReadingsPeriod.Decode(data, index: 4);

            this.ReadingDateTime.Month.Decode(data, index: 4);
            this.ReadingDateTime.DayOfMonth.Decode(data, index: 5);

            this.ReadingDateTime.DayOfWeek.Decode(data, index: 6);
            this.ReadingDateTime.Hour.Decode(data, index: 6);

            this.DeviceDateTime.Decode(data, index: 55);

            // Each decode builds a new array of twelve entries, replacing any earlier readings.
            this.ReadingPulseWeights = new ReadingEntry[12];

            for (int i = 0; i < this.ReadingPulseWeights.Length; i++)
            {
                // Entry i starts at byte 4i+7: entry 0 at 7 and entry 11 at 51, ending at byte 54
                // just before the clock at 55.
                int index = i * 4 + 7;

                ReadingEntry reading = new ReadingEntry();
                reading.NumberOfPulses.Decode(data, index: index);
                this.ReadingPulseWeights[i] = reading;

                // Entry 0 gets storage number 1, one period step; each later entry goes one more
                // period back.
                reading.DateTime = this.CalculateDateTime(storageNumber: i + 1);
                reading.Volume = this.CalculateVolume((int)reading.NumberOfPulses.Value);
            }
        }

        /// <summary>
        /// Writes the markers, packed header bytes, readings and clock into a zeroed 66-byte
        /// buffer. A null or over-long ReadingPulseWeights throws, and fewer than twelve readings
        /// leave the unused slots as zeros.
        /// </summary>
        protected override byte[] OnEncodeWithoutEncryption() 
        {
            byte[] data = new byte[66];
            data[0] = (byte)this.CiField;
            data[1] = this.Acc;

            data[2] = 0x2f;
            data[3] = 0x2f;

            if (this.VPerRev.Data == null)
            {
                this.VPerRev.Encode();
            }

            if (this.ReadingsPeriod.Data == null)
            {
                this.ReadingsPeriod.Encode();
            }

            if (this.ReadingDateTime.Month.Data == null)
            {
                this.ReadingDateTime.Month.Encode();
            }

            // The three fields sharing byte 4 are combined with OR, so each must keep to its own
            // bits.
            data[4] = (byte)(this.VPerRev.Data[0]
                | this.ReadingsPeriod.Data[0]
                | this.ReadingDateTime.Month.Data[0]);

            if (this.ReadingDateTime.DayOfMonth.Data == null)
            {
                this.ReadingDateTime.DayOfMonth.Encode();
            }

            data[5] = this.ReadingDateTime.DayOfMonth.Data[0];

            if (this.ReadingDateTime.DayOfWeek.Data == null)
            {
                this.ReadingDateTime.DayOfWeek.Encode();
            }

            if (this.ReadingDateTime.Hour.Data == null)
            {
                this.ReadingDateTime.Hour.Encode();
            }

            data[6] = (byte)(this.ReadingDateTime.DayOfWeek.Data[0]
                | this.ReadingDateTime.Hour.Data[0]);

            int destination_index = 7;

            if (this.ReadingPulseWeights == null)
            {
                throw new InvalidOperationException("No readings.");
            }

            if (this.ReadingPulseWeights.Length > 12)
            {
                throw new InvalidOperationException("Too many readings.");
            }

            foreach (ReadingEntry reading in this.ReadingPulseWeights)
            {
                if (reading.NumberOfPulses.Data == null)
                {
                    reading.NumberOfPulses.Encode();
                }

                Array.Copy(sourceArray: reading.NumberOfPulses.Data,
                    sourceIndex: 0,
                    destinationArray: data,
                    destinationIndex: destination_index,
                    length: 4);
                destination_index += 4;
            }

            if (this.DeviceDateTime.Data == null)
            {
                this.DeviceDateTime.Encode();
            }

            // Only three bytes of the device clock are written, filling bytes 55–57.
            Array.Copy(sourceArray: this.DeviceDateTime.Data,
                sourceIndex: 0,
                destinationArray: data,
                destinationIndex: 55,
                length: 3);

            // Fills bytes 58–65 with the 0x2f marker that VerifyDecryption checks at the end of
            // the buffer.
            data.Fill(index: 58, count: 8, defaultByte: 0x2f);

            return data;
        }

        /// <summary>
        /// Checks bytes 2–3 and the last eight bytes for 0x2f. The tail is found from data.Length,
        /// so a 66-byte buffer checks bytes 58–65.
        /// </summary>
        protected override void VerifyDecryption(byte[] data)
        {
            if (data[2] !=  0x2f || data[3] !=  0x2f
                || data[data.Length-8] != 0x2f || data[data.Length-7] != 0x2f
                || data[data.Length-6] != 0x2f || data[data.Length-5] != 0x2f
                || data[data.Length-4] != 0x2f || data[data.Length-3] != 0x2f
                || data[data.Length-2] != 0x2f || data[data.Length-1] != 0x2f)
            {
                throw ExceptionFactory.CreateInvalidEncryptionKeyException();
            }
        }

        #endregion AnswerBase


        /// <summary>
        /// Set only by OnDecodeDecryptedData because the setter is private, so encoding before any
        /// decode throws "No readings.".
        /// </summary>
        public ReadingEntry[] ReadingPulseWeights { get; private set; }


        #region Private

        /// <summary>
        /// Example: a multiplier of 10 and 250 pulses give 10 × 250 / 1000 = 2.5.
        /// </summary>
        private decimal CalculateVolume(int numberOfPulses)
        {
            decimal result = (decimal)this.VPerRev.Multiplier * (decimal)numberOfPulses / 1000.0m;
            return result;
        }

        /// <summary>
        /// Starts from the device clock's year, or its month or day for shorter periods, and
        /// applies the reading's day and hour. If that lies after the clock it steps back one
        /// period, then steps back storageNumber − 1 more periods.
        /// </summary>
        private DateTime CalculateDateTime(int storageNumber)
        {
            if (storageNumber < 1)
            {
                throw new ArgumentOutOfRangeException("storageNumber");
            }

            // A day of 0, or of 28 and above, is replaced by the last day of the month, so the
            // date is valid in every month.
            bool needsCorrection = this.ReadingDateTime.DayOfMonth.Value == 0x0 || this.ReadingDateTime.DayOfMonth.Value >= DayOfMonth._28;

            int month;
            if (this.ReadingDateTime.Month.Value < 1
                || this.ReadingDateTime.Month.Value > 12)
            {               
                // An out-of-range month falls back to 12 instead of reaching the DateTime
                // constructor.
                month = 12;
            }
            else
            {
                month = (int)this.ReadingDateTime.Month.Value;
            }

            byte day = needsCorrection ? (byte)DateTime.DaysInMonth(this.DeviceDateTime.Value.Year, month) : (byte)this.ReadingDateTime.DayOfMonth.Value;

            TimeSpan time;
            // Hour._23_59 maps to 23:59:59, values above 24 map to midnight, and anything else
            // maps to whole hours.
            if ((int)this.ReadingDateTime.Hour.Value == (int)Hour._23_59)
            {
                time = new TimeSpan(0, 23, 59, 59);
            }
            else if ((byte)this.ReadingDateTime.Hour.Value > 24)
            {
                time = new TimeSpan(0, 0, 0, 0);
            }
            else
            {
                time = new TimeSpan(hours: (int)this.ReadingDateTime.Hour.Value, minutes: 0, seconds: 0);
            }

            switch (this.ReadingsPeriod.Value)
            {
                case AT.Communication.Protocols.NORTAREN.Fields.Data.ReadingsPeriod.Year:
                    DateTime result = new DateTime(year: this.DeviceDateTime.Value.Year,
                        month: month,
                        day: (int)day,
                        hour: 0,
                        minute: 0,
                        second: 0);
                    result = result.Add(time);

                    // Example: with the clock in March of year Y and a reading of month 12, day 0,
                    // the day becomes 31. December 31 of Y is after the clock, so it moves to Y−1,
                    // and storage number 3 moves it two more years to Y−3.
                    if (result > this.DeviceDateTime.Value)
                    {
                        result = DateTimeExtension.AddYears(result, -1);
                    }

                    if (storageNumber > 1)
                    {
                        result = DateTimeExtension.AddYears(result, -(storageNumber - 1));
                    }

                    return result;

                case AT.Communication.Protocols.NORTAREN.Fields.Data.ReadingsPeriod.Month:
                    // Uses the clock's own month. With needsCorrection the day is recomputed for
                    // that month, because day above was worked out from the reading's month.
                    result = new DateTime(year: this.DeviceDateTime.Value.Year,
                        month: this.DeviceDateTime.Value.Month,
                        day: needsCorrection ? DateTime.DaysInMonth(this.DeviceDateTime.Value.Year, this.DeviceDateTime.Value.Month) : (int)day,
                        hour: 0,
                        minute: 0,
                        second: 0);
                    result = result.Add(time);

                    if (result > this.DeviceDateTime.Value)
                    {
                        result = DateTimeExtension.AddMonths(result, -1);
                    }

                    if (storageNumber > 1)
                    {
                        result = DateTimeExtension.AddMonths(result, -(storageNumber - 1));
                    }

                    return result;

                case AT.Communication.Protocols.NORTAREN.Fields.Data.ReadingsPeriod.Week:
                    result = new DateTime(year: this.DeviceDateTime.Value.Year,
                        month: this.DeviceDateTime.Value.Month,
                        day: this.DeviceDateTime.Value.Day,
                        hour: 0,
                        minute: 0,
                        second: 0);
                    result = result.Add(time);
                    // Moves the date to the reading's weekday through the Set extension. A result
                    // that lands after the clock then steps back a week.
                    result = result.Set(dayOfWeek: (int)this.ReadingDateTime.DayOfWeek.Value);

                    if (result > this.DeviceDateTime.Value)
                    {
                        result = result.AddWeeks(-1);
                    }

                    if (storageNumber > 1)
                    {
                        result = result.AddWeeks(-(storageNumber - 1));
                    }

                    return result;

                case AT.Communication.Protocols.NORTAREN.Fields.Data.ReadingsPeriod.Month1:
                    // Month1 yields default(DateTime), which is DateTime.MinValue, for every
                    // entry.
                    return default(DateTime);
								
                default:
                    // Any other period value throws, which ends the whole decode.
                    throw new ArgumentOutOfRangeException("ReadingsPeriod");
            }
        }

        #endregion Private

    }
}
