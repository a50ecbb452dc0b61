/*
 * Holds a four-byte bootloader register as one unsigned 32-bit number. Decode reads it from a
 * buffer at an index and Encode writes it back. Both reject null arrays and windows shorter than
 * four bytes, and no field inside the word is interpreted.
 */
using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Bootloader - odczytuje informacje o uruchomionym bootloaderze i o wersji programowej.\n
    /// Licznik zapisu: 10000.
    /// </summary>
    public class EeBootloader : IRegister {
        #region Implementation of IRegister

        /// <summary>
        /// Rozmiar danych w rejestrze.
        /// </summary>
        int IRegister.DataLength {
            // Four bytes, the same span that Decode and Encode check with index + 4.
            get { return 4; }
        }

        #endregion

        #region Implementation of IRegister

        /// <summary>
        /// Rejestr obiektu danych.
        /// </summary>
        Registers.Enums.Register IRegister.Register {
            get { return Registers.Enums.Register.EeBootloader; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The whole 32-bit word is kept as is. Any split into bootloader and version fields is
        /// left to callers.
        /// </summary>
        public uint Value {
            get;
            private set;
        }
        #endregion

        public EeBootloader(uint value) {
            this.Value = value;
        }

        #region public static EeBootloader Decode(byte[] encodedData, int index)

        public static EeBootloader Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            // A negative index, or fewer than four bytes from index onward, throws
            // ArgumentException. Exactly four remaining bytes is accepted, for example length 8
            // with index 4.
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException("index");

            // Reads unsigned, so a word with the top bit set decodes above int.MaxValue rather
            // than as a negative number.
            return new EeBootloader(encodedData.ToUInt32(index, true));
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException("index");

            // Passes the same true flag that Decode gives ToUInt32, so both methods treat the four
            // bytes in one byte order.
            BitConverterExtension.GetBytes(this.Value, true, destination, index);
        }
        #endregion
    }
}
