/*
 * Holds five work-time counters, one per temperature band, and converts them to and from 20 bytes,
 * four per counter in band order from 5-10 up to 40-55. In the stored form each counter counts
 * tens of seconds, and uint.MaxValue marks a counter with no value. Decode turns raw counts into
 * seconds and the constructor turns seconds into TimeSpan. Encode reverses both steps and writes
 * the marker back for null. The properties are set only in the constructor.
 */
using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    public class MonthlyTemperatureWorkTimeCounters : IRegister {
        /// <summary>
        /// Five counters of four bytes each give the 20 bytes that both Decode and Encode check.
        /// </summary>
        int IRegister.DataLength {
            get { return 20; }
        }

        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.MonthlyTemperatureWorkTimeCounters;
            }
        }

        /// <summary>
        /// Null when the stored count was uint.MaxValue or when the constructor received null.
        /// </summary>
        public TimeSpan? WorkTimeIn5To10Celsius {
            get;
            private set;
        }

        public TimeSpan? WorkTimeIn10To15Celsius {
            get;
            private set;
        }

        public TimeSpan? WorkTimeIn15To25Celsius {
            get;
            private set;
        }

        public TimeSpan? WorkTimeIn25To40Celsius {
            get;
            private set;
        }

        public TimeSpan? WorkTimeIn40To55Celsius {
            get;
            private set;
        }

        public MonthlyTemperatureWorkTimeCounters(uint? workTimeIn5To10CelsiusInSeconds, uint? workTimeIn10To15CelsiusInSeconds,
            uint? workTimeIn15To25CelsiusInSeconds, uint? workTimeIn25To40CelsiusInSeconds, uint? workTimeIn40To55CelsiusInSeconds) {
            
            // A null count stays null; otherwise the seconds become a TimeSpan, so 3600 gives one
            // hour.
            this.WorkTimeIn5To10Celsius = workTimeIn5To10CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn5To10CelsiusInSeconds.Value);
            this.WorkTimeIn10To15Celsius = workTimeIn10To15CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn10To15CelsiusInSeconds.Value);
            this.WorkTimeIn15To25Celsius = workTimeIn15To25CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn15To25CelsiusInSeconds.Value);
            this.WorkTimeIn25To40Celsius = workTimeIn25To40CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn25To40CelsiusInSeconds.Value);
            this.WorkTimeIn40To55Celsius = workTimeIn40To55CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn40To55CelsiusInSeconds.Value);
        }

        public static MonthlyTemperatureWorkTimeCounters Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 20)
                throw new ArgumentException("index");

            // Raw values count tens of seconds; they are multiplied by 10 only after the
            // uint.MaxValue test, so the marker is recognised before any scaling.
            uint workTimeIn5To10CelsiusInDecaseconds = encodedData.ToUInt32(index, 4, true);
            uint workTimeIn10To15CelsiusInDecaseconds = encodedData.ToUInt32(index + 4, 4, true);
            uint workTimeIn15To25CelsiusInDecaseconds = encodedData.ToUInt32(index + 8, 4, true);
            uint workTimeIn25To40CelsiusInDecaseconds = encodedData.ToUInt32(index + 12, 4, true);
            uint workTimeIn40To55CelsiusInDecaseconds = encodedData.ToUInt32(index + 16, 4, true);

            // For example, raw 360 becomes 3600 seconds (one hour), and raw uint.MaxValue becomes
            // null.
            return new MonthlyTemperatureWorkTimeCounters(
                workTimeIn5To10CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn5To10CelsiusInDecaseconds * 10,
                workTimeIn10To15CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn10To15CelsiusInDecaseconds * 10,
                workTimeIn15To25CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn15To25CelsiusInDecaseconds * 10,
                workTimeIn25To40CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn25To40CelsiusInDecaseconds * 10,
                workTimeIn40To55CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn40To55CelsiusInDecaseconds * 10);
        }

        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 20)
                throw new ArgumentException("index");

            // Null is written as -1 cast to uint, which is uint.MaxValue, the marker Decode maps
            // back to null. Otherwise whole seconds are divided by 10 with truncation, so 3605
            // seconds is stored as 360 and decodes to 3600.
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn5To10Celsius == null ? -1 : (int)((uint)this.WorkTimeIn5To10Celsius.Value.TotalSeconds / 10)), true, destination, index);
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn10To15Celsius == null ? -1 : (int)((uint)this.WorkTimeIn10To15Celsius.Value.TotalSeconds / 10)), true, destination, index + 4);
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn15To25Celsius == null ? -1 : (int)((uint)this.WorkTimeIn15To25Celsius.Value.TotalSeconds / 10)), true, destination, index + 8);
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn25To40Celsius == null ? -1 : (int)((uint)this.WorkTimeIn25To40Celsius.Value.TotalSeconds / 10)), true, destination, index + 12);
            // Offsets advance by 4 in band order, the same order in which Decode reads them.
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn40To55Celsius == null ? -1 : (int)((uint)this.WorkTimeIn40To55Celsius.Value.TotalSeconds / 10)), true, destination, index + 16);
        }
    }
}
