/*
 * Maps a two-byte register to and from an Enums.CustomerLocation value. Decode reads an unsigned
 * 16-bit number and casts it to the enum. Encode casts the enum back to ushort and writes it at
 * the given index. Both check the same two-byte window first.
 */
using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    public class CustomerLocation : IRegister {
        #region Implementation of IRegister

        /// <summary>
        /// Two bytes, the same span that Decode and Encode check with index + 2.
        /// </summary>
        int IRegister.DataLength {
            get { return 2; }
        }

        #endregion

        #region Implementation of IRegister

        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.CustomerLocation;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by the constructor, so an instance never changes after Decode or construction.
        /// </summary>
        public Enums.CustomerLocation Value {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje lokalizację klienta.
        /// </summary>
        /// <param name="value">Lokalizacja klienta.</param>
        public CustomerLocation(Enums.CustomerLocation value) {
            this.Value = value;
        }

        #region public static CustomerLocation Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje lokalizację klienta.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Dekodowany rejestr.</returns>
        public static CustomerLocation Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            // A negative index, or fewer than two bytes from index onward, throws
            // ArgumentException. Exactly two remaining bytes is accepted, for example length 4
            // with index 2.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException("index");

            // The enum cast does not check membership. A raw number with no named member still
            // decodes, and Encode writes that same number back.
            return new CustomerLocation((Enums.CustomerLocation)encodedData.ToUInt16(index, true));
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje lokalizację klienta.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 2)
                throw new ArgumentException("index");

            // Passes the same true flag that Decode gives ToUInt16, so both methods treat the two
            // bytes in one byte order.
            BitConverterExtension.GetBytes((ushort)this.Value, true, destination, index);
        }
        #endregion
    }
}
