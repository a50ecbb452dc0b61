using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// The factory number is stored as four BCD bytes with two decimal digits per byte, unlike
    /// CustomerNumber, which is plain binary.
    /// </summary>
    public class CommunicationDeviceFactoryNumber : IRegister {
        #region Implementation of IRegister

        int IRegister.DataLength {
            get { return 4; }
        }

        #endregion

        #region Implementation of IRegister

        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.CommunicationDeviceFactoryNumber;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Numer fabryczny w postaci liczby całkowitej dodatniej.
        /// </summary>
        public uint Value {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje numer fabryczny.
        /// </summary>
        public CommunicationDeviceFactoryNumber(uint value) {
            this.Value = value;
        }

        #region public static CommunicationDeviceFactoryNumber Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje numer fabryczny.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Dekodowany rejestr.</returns>
        public static CommunicationDeviceFactoryNumber Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException("index");

            // Eight BCD digits allow 0 to 99 999 999. For example, 12345678 is held as the bytes
            // 0x12, 0x34, 0x56, 0x78, in the order set by the flag.
            return new CommunicationDeviceFactoryNumber(Bcd.ToUInt32(encodedData, index, 4, true));
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje numer fabryczny.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException("index");

            // Only values up to 99 999 999 fit into four BCD bytes. Using the same flag and length
            // as Decode keeps the round trip intact.
            Bcd.GetBytes(this.Value, true, destination, index, 4);
        }
        #endregion
    }
}
