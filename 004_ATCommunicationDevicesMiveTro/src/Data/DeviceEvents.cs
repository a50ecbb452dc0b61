using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Status urządzenia.
    /// </summary>
    public class DeviceEvents : IRegister {
        #region Implementation of IRegister

        /// <summary>
        /// Rozmiar danych w rejestrze.
        /// </summary>
        int IRegister.DataLength {
            get { return 4; }
        }

        #endregion

        #region Implementation of IRegister

        /// <summary>
        /// Rejestr obiektu danych.
        /// </summary>
        Registers.Enums.Register IRegister.Register {
            get { return Registers.Enums.Register.DeviceEvents; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Zdarzenia urządzenia zapisane na chwilę wysyłania danych.
        /// </summary>
        public Enums.Events StoredEvents {
            get;

            private set;
        }

        /// <summary>
        /// Zdarzenia urządzenia w chwili wysyłania danych.
        /// </summary>
        public Enums.Events CurrentEvents {
            get;

            private set;
        }
        #endregion

        /// <summary>
        /// Konstruuje status urządzenia.
        /// </summary>
        /// <param name="storedEvents">Zdarzenia urządzenia zapisane na chwilę wysyłania danych.</param>
        /// <param name="currentEvents">Zdarzenia urządzenia w chwili wysyłania danych.</param>
        public DeviceEvents(Enums.Events storedEvents, Enums.Events currentEvents) {
            this.StoredEvents = storedEvents;
            this.CurrentEvents = currentEvents;
        }

        #region public static DeviceEvents Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje status urządzenia.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Dekodowany rejestr.</returns>
        public static DeviceEvents Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException("index");

            // Stored events are the low 20 bits of the four bytes: bytes index and index + 1, plus
            // the low nibble of index + 2.
            Int32 firstU = encodedData.ToInt32(index, true) & 0xFFFFF;
            // Current events come from the remaining 12 bits. The high nibble of byte index + 2
            // gives bits 0–3, and the low nibble of byte index + 3 gives bits 4–7. Bits 4 and 5 of
            // that byte go to bits 15 and 16.
            Enums.Events secondU = (Enums.Events)(
                    (encodedData[index + 2] >> 4) |
                    ((encodedData[index + 3] & 0x0F) << 4) |
                    ((encodedData[index + 3] & 0x30) << 11)
                    );

            return new DeviceEvents((Enums.Events)firstU, secondU);
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje status urządzenia.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException("index");

            // This must run first, because it writes all four bytes. The current-event bits are
            // merged into bytes index + 2 and index + 3 afterwards.
            BitConverterExtension.GetBytes((int)this.StoredEvents, true, destination, index);
            // The byte cast keeps only bits 0–3 of CurrentEvents, moved into the high nibble. They
            // are ORed with the stored-event bits already there.
            destination[index + 2] |= (byte)((int)this.CurrentEvents << 4);
            // Byte index + 3 is replaced. Bits 4–7 of CurrentEvents go to its low nibble, and then
            // bits 15 and 16 are ORed into its bits 4 and 5.
            destination[index + 3] = (byte)(((int)this.CurrentEvents >> 4) & 0x00F);
            destination[index + 3] |= (byte)(((int)this.CurrentEvents >> 11) & 0x030);
        }
        #endregion
    }
}
