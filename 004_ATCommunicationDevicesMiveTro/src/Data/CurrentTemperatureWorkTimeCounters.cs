using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Liczniki czasu pracy dla danej temperatury.
    /// </summary>
    public class CurrentTemperatureWorkTimeCounters : IRegister {
        #region Implementation of IRegister

        /// <summary>
        /// Rozmiar danych w rejestrze.
        /// </summary>
        int IRegister.DataLength {
            // Five consecutive 4-byte counters, one per temperature band. They appear in the order
            // 5–10, 10–15, 15–25, 25–40 and 40–55 °C, at offsets 0, 4, 8, 12 and 16.
            get { return 20; }
        }

        #endregion

        #region Implementation of IRegister

        /// <summary>
        /// Rejestr obiektu danych.
        /// </summary>
        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.CurrentTemperatureWorkTimeCounters;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Wartość licznika czasu pracy urządzenia dla temperatury 5 - 10 stopni C.
        /// </summary>
        public TimeSpan? WorkTimeIn5To10Celsius {
            // Null means the device reported no value for this band (raw 0xFFFFFFFF). The same
            // holds for the other four bands.
            get;
            private set;
        }

        /// <summary>
        /// Wartość licznika czasu pracy urządzenia dla temperatury 10 - 15 stopni C.
        /// </summary>
        public TimeSpan? WorkTimeIn10To15Celsius {
            get;
            private set;
        }

        /// <summary>
        /// Wartość licznika czasu pracy urządzenia dla temperatury 15 - 25 stopni C.
        /// </summary>
        public TimeSpan? WorkTimeIn15To25Celsius {
            get;
            private set;
        }

        /// <summary>
        /// Wartość licznika czasu pracy urządzenia dla temperatury 25 - 40 stopni C.
        /// </summary>
        public TimeSpan? WorkTimeIn25To40Celsius {
            get;
            private set;
        }

        /// <summary>
        /// Wartość licznika czasu pracy urządzenia dla temperatury 40 - 55 stopni C.
        /// </summary>
        public TimeSpan? WorkTimeIn40To55Celsius {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje licznik czasu pracy dla danej temperatury.
        /// </summary>
        public CurrentTemperatureWorkTimeCounters(uint? workTimeIn5To10CelsiusInSeconds, uint? workTimeIn10To15CelsiusInSeconds,
            uint? workTimeIn15To25CelsiusInSeconds, uint? workTimeIn25To40CelsiusInSeconds, uint? workTimeIn40To55CelsiusInSeconds) {
            
            // The constructor takes seconds, while the wire format counts tens of seconds, so
            // Decode multiplies by 10 before calling it. A null argument keeps its band null.
            this.WorkTimeIn5To10Celsius = workTimeIn5To10CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn5To10CelsiusInSeconds.Value);
            this.WorkTimeIn10To15Celsius = workTimeIn10To15CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn10To15CelsiusInSeconds.Value);
            this.WorkTimeIn15To25Celsius = workTimeIn15To25CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn15To25CelsiusInSeconds.Value);
            this.WorkTimeIn25To40Celsius = workTimeIn25To40CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn25To40CelsiusInSeconds.Value);
            this.WorkTimeIn40To55Celsius = workTimeIn40To55CelsiusInSeconds == null ? null : (TimeSpan?)TimeSpan.FromSeconds(workTimeIn40To55CelsiusInSeconds.Value);
        }

        /// <summary>
        /// Konstruuje licznik czasu pracy dla danej temperatury.
        /// </summary>
        /// <remarks>
        /// Konstruktor zachowano w celu wstecznej kompatybilności.
        /// </remarks>
        [Obsolete("Zachowany w celu wstecznej kompatybilności")]
        public CurrentTemperatureWorkTimeCounters() {
        }

        #region public static CurrentTemperatureWorkTimeCounters Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje licznik czasu pracy dla danej temperatury.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Dekodowany rejestr.</returns>
        public static CurrentTemperatureWorkTimeCounters Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 20)
                throw new ArgumentException("index");

            // Raw counters are in units of 10 s. The value 0xFFFFFFFF (uint.MaxValue) marks a
            // missing value and becomes null.
            uint workTimeIn5To10CelsiusInDecaseconds = encodedData.ToUInt32(index, 4, true);
            uint workTimeIn10To15CelsiusInDecaseconds = encodedData.ToUInt32(index + 4, 4, true);
            uint workTimeIn15To25CelsiusInDecaseconds = encodedData.ToUInt32(index + 8, 4, true);
            uint workTimeIn25To40CelsiusInDecaseconds = encodedData.ToUInt32(index + 12, 4, true);
            uint workTimeIn40To55CelsiusInDecaseconds = encodedData.ToUInt32(index + 16, 4, true);

            // For example, a raw 360 becomes 3600 seconds, which is a one-hour TimeSpan.
            return new CurrentTemperatureWorkTimeCounters(
                workTimeIn5To10CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn5To10CelsiusInDecaseconds * 10,
                workTimeIn10To15CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn10To15CelsiusInDecaseconds * 10,
                workTimeIn15To25CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn15To25CelsiusInDecaseconds * 10,
                workTimeIn25To40CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn25To40CelsiusInDecaseconds * 10,
                workTimeIn40To55CelsiusInDecaseconds == uint.MaxValue ? null : (uint?)workTimeIn40To55CelsiusInDecaseconds * 10);
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje licznik czasu pracy dla danej temperatury.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            // An instance built with the parameterless constructor has all bands null and encodes
            // as twenty 0xFF bytes.
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 20)
                throw new ArgumentException("index");

            // Wartości zapisywane są w dziesiątkach sekund.
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn5To10Celsius == null ? -1 : (int)((uint)this.WorkTimeIn5To10Celsius.Value.TotalSeconds / 10)), true, destination, index);
            // For every band, null is written as (uint)-1, which is 0xFFFFFFFF, the same marker
            // Decode turns back into null. Seconds are divided by 10 with truncation, so 125 s is
            // stored as 12 and decodes back to 120 s.
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn10To15Celsius == null ? -1 : (int)((uint)this.WorkTimeIn10To15Celsius.Value.TotalSeconds / 10)), true, destination, index + 4);
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn15To25Celsius == null ? -1 : (int)((uint)this.WorkTimeIn15To25Celsius.Value.TotalSeconds / 10)), true, destination, index + 8);
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn25To40Celsius == null ? -1 : (int)((uint)this.WorkTimeIn25To40Celsius.Value.TotalSeconds / 10)), true, destination, index + 12);
            // Offsets must stay in step with Decode: 0, 4, 8, 12 and 16, in the same band order.
            BitConverterExtension.GetBytes((uint)(this.WorkTimeIn40To55Celsius == null ? -1 : (int)((uint)this.WorkTimeIn40To55Celsius.Value.TotalSeconds / 10)), true, destination, index + 16);
        }
        #endregion
    }
}
