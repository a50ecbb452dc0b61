using AT.Communication.Devices.MiveTro.Registers;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// A one-byte counter covering the full byte range 0–255, written unchanged.
    /// </summary>
    public class CorrectCreditsCounter : IRegister {
        #region Implementation of IRegister

        /// <summary>
        /// Rozmiar danych w rejestrze.
        /// </summary>
        int IRegister.DataLength {
            get { return 1; }
        }

        #endregion

        #region Implementation of IRegister

        /// <summary>
        /// Rejestr obiektu danych.
        /// </summary>
        Registers.Enums.Register IRegister.Register {
            get { return Registers.Enums.Register.CorrectCreditsCounter; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Licznik korekty bieżących kredytów (0x00 - 0xFF)
        /// </summary>
        public byte Value {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje licznik korekty bieżących kredytów.
        /// </summary>
        /// <param name="value">Wartość licznika korekty bieżących kredytów.</param>
        public CorrectCreditsCounter(byte value) {
            this.Value = value;
        }

        #region void IRegister.Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje licznik korekty bieżących kredytów.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        void IRegister.Encode(byte[] destination, int index) {
            // An explicit implementation, reachable only through an IRegister reference. Only the
            // upper bound is checked, so a null destination or a negative index makes the array
            // access throw.
            if (index >= destination.Length)
                throw new ArgumentException("index");

            destination[index] = this.Value;
        }
        #endregion
    }
}
