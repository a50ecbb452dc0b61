using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Dane o zdarzeniu urządzenia usunięte ze skrzynki.
    /// </summary>
    public class DeviceRemovedEventData : IRegister {
        #region Implementation of IRegister

        /// <summary>
        /// Rozmiar danych w rejestrze.
        /// </summary>
        int IRegister.DataLength {
            // Ten bytes: the first-occurrence clock (0–2), the last-occurrence clock (3–5), the
            // count (6) and a three-byte duration (7–9).
            get { return 10; }
        }

        #endregion

        #region Implementation of IRegister

        /// <summary>
        /// Rejestr obiektu danych.
        /// </summary>
        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.DeviceRemovedEvent;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Liczba usunięć urządzenia o danej wersji oprogramowania.
        /// </summary>
        public byte Count {
            get;
            private set;
        }

        /// <summary>
        /// Czas (h) usunięcia urządzenia o danych wersji.
        /// </summary>
        public uint Duration {
            get;
            private set;
        }

        /// <summary>
        /// Zegar 3B - czas pierwszego usunięcia urządzenia.
        /// </summary>
        public RtcClock3B FirstOccurrence {
            get;
            private set;
        }

        /// <summary>
        /// Zegar 3B - czas ostatniego usunięcia urządzenia.
        /// </summary>
        public RtcClock3B LastOccurrence {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Konstruuje rejestr zawierający dane o zdarzeniu usunięcia urządzenia ze skrzynki.
        /// </summary>
        /// <param name="firstOccurrence">Czas pierwszego usunięcia urządzenia.</param>
        /// <param name="lastOccurrence">Czas ostatniego usunięcia urządzenia.</param>
        /// <param name="count">Liczba usunięć urządzenia o danej wersji oprogramowania.</param>
        /// <param name="duration">Czas (h) usunięcia urządzenia o danych wersji.</param>
        public DeviceRemovedEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence,
            byte count, uint duration) {
            // Both clocks are required here, so Encode can call them without null checks of its
            // own.
            if (firstOccurrence == null)
                throw new ArgumentNullException("firstOccurrence");

            if (lastOccurrence == null)
                throw new ArgumentNullException("lastOccurrence");

            this.FirstOccurrence = firstOccurrence;
            this.LastOccurrence = lastOccurrence;
            // Count is one byte, so at most 255 removals can be recorded.
            this.Count = count;
            // Only 0 to 16 777 215 hours fit the three-byte field that Encode writes.
            this.Duration = duration;
        }

        #region public static DeviceRemovedEventData Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje dane o zdarzeniu usunięcia urządzenia.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Dekodowany rejestr.</returns>
        public static DeviceRemovedEventData Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 10)
                throw new ArgumentException("index");

            // Each RtcClock3B takes three bytes, as offsets 0 and 3 show. The length check above
            // already covers both clocks.
            RtcClock3B firstOccurrence = RtcClock3B.Decode(encodedData, index);
            RtcClock3B lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);

            byte count = encodedData[index + 6];
            // Duration is a 24-bit value, read with the same byte-order flag that Encode uses.
            uint duration = encodedData.ToUInt32(index + 7, 3, true);

            return new DeviceRemovedEventData(firstOccurrence, lastOccurrence, count,
                duration);
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje dane o zdarzeniu usunięcia urządzenia.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 10)
                throw new ArgumentException("index");

            // Field order and offsets mirror Decode, so changing one side alone corrupts the round
            // trip.
            this.FirstOccurrence.Encode(destination, index);
            this.LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = this.Count;
            BitConverterExtension.GetBytes(this.Duration, 3, true, destination, index + 7);
        }
        #endregion
    }
}
