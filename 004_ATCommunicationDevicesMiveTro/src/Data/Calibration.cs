using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Korekta kalibracji pomiaru mocy.
    /// </summary>
    public class Calibration : IRegister {
        #region Implementation of IRegister

        int IRegister.DataLength {
            // Two signed 16-bit corrections back to back: Broadcasting in bytes 0–1 and Receiving
            // in bytes 2–3.
            get { return 4; }
        }

        #endregion

        #region Implementation of IRegister

        Registers.Enums.Register IRegister.Register {
            get { return Registers.Enums.Register.Calibration; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Korekta energii nadanej (W).
        /// </summary>
        public short Broadcasting {
            get;

            private set;
        }

        /// <summary>
        /// Korekta energii pobranej (W).
        /// </summary>
        public short Receiving {
            get;

            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje korektę kalibracji pomiaru mocy.
        /// </summary>
        /// <param name="broadcasting">Korekta energii nadanej (W).</param>
        /// <param name="receiving">Korekta energii pobranej (W).</param>
        public Calibration(short broadcasting, short receiving) {
            this.Broadcasting = broadcasting;
            this.Receiving = receiving;
        }

        #region public static Calibration Decode(byte[] encodedData, int index)

        /// <summary>
        /// Odkodowuje korektę kalibracji pomiaru mocy.
        /// </summary>
        /// <param name="encodedData">Tablica zawierająca zakodowane dane.</param>
        /// <param name="index">Początkowy indeks tablicy.</param>
        /// <returns>Dekodowany rejestr.</returns>
        public static Calibration Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            // Needs four bytes from index on, one pair per correction.
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException("index");

            // Signed reads, so each correction ranges from -32768 to 32767 W. The field order here
            // must match Encode.
            return new Calibration(encodedData.ToInt16(index, true),
                encodedData.ToInt16(index + 2, true));
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        /// <summary>
        /// Enkoduje korektę kalibracji pomiaru mocy.
        /// </summary>
        /// <param name="destination">Tablica do której zostanie wpisane zakodowane dane.</param>
        /// <param name="index">Indeks tablicy początkowej tablicy.</param>
        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException("index");

            // Broadcasting goes first at index and Receiving at index + 2, mirroring Decode.
            // Swapping them silently exchanges the two corrections.
            BitConverterExtension.GetBytes(this.Broadcasting, true, destination, index);
            BitConverterExtension.GetBytes(this.Receiving, true, destination, index + 2);
        }
        #endregion
    }
}
