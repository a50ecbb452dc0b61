using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// The customer number is a plain 32-bit unsigned binary value, unlike
    /// CommunicationDeviceFactoryNumber, which uses BCD. The full range 0 to 4 294 967 295 is
    /// representable.
    /// </summary>
    public class CustomerNumber : IRegister {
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
            get {
                return Registers.Enums.Register.CustomerNumber;
            }
        }

        #endregion

        #region Properties

        public uint Value {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje numer klienta.
        /// </summary>
        /// <param name="value">Numer klienta.</param>
        public CustomerNumber(uint value) {
            this.Value = value;
        }

        #region public static CustomerNumber Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje numer klienta.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Dekodowany rejestr.</returns>
        public static CustomerNumber Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            // Fails for a negative index or for fewer than four bytes from index on.
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException("index");

            // Reads four bytes from index, using the same byte-order flag as Encode.
            return new CustomerNumber(encodedData.ToUInt32(index, true));
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje numer klienta.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException("index");

            BitConverterExtension.GetBytes(this.Value, true, destination, index);
        }
        #endregion
    }
}
