using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Próg przepięcia zasilania z baterii (mV).
    /// </summary>
    public class BatteryPowerOverflowThreshold : IRegister {
        #region Implementation of IRegister

        /// <summary>
        /// Rozmiar danych w rejestrze.
        /// </summary>
        int IRegister.DataLength {
            // Fixed two-byte size. Decode and Encode both check for exactly this many bytes, so
            // all three must change together.
            get { return 2; }
        }

        #endregion

        #region Implementation of IRegister

        /// <summary>
        /// Rejestr obiektu danych.
        /// </summary>
        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.BatteryPowerOverflowThreshold;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Wartość progu przepięcia zasilania z baterii (mV).
        /// </summary>
        public ushort Value {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje próg przepięcia zasilania z baterii.
        /// </summary>
        /// <param name="value">Wartość progu przepięcia zasilania z baterii (mV).</param>
        public BatteryPowerOverflowThreshold(ushort value) {
            this.Value = value;
        }

        #region public static BatteryPowerOverflowThreshold Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje próg przepięcia zasilania z baterii.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Próg przepięcia zasilania z baterii.</returns>
        public static BatteryPowerOverflowThreshold Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            // Rejects a negative index or a buffer with fewer than two bytes from index on. For
            // example, a 5-byte array accepts index 0 to 3.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException("index");

            // Read as unsigned, so the threshold covers 0 to 65535 mV and can never be negative.
            return new BatteryPowerOverflowThreshold(encodedData.ToUInt16(index, true));
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje próg przepięcia zasilania z baterii.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 2)
                throw new ArgumentException("index");

            // Uses the same byte-order flag as Decode. Changing it on one side only breaks the
            // round trip.
            BitConverterExtension.GetBytes(Value, true, destination, index);
        }
        #endregion
    }
}
