using AT.Communication.Devices.MiveTro.Registers;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Konfiguracja stanów kontrolnych.
    /// </summary>
    public class ControlStateConfiguration : IRegister {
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
            get { return Registers.Enums.Register.ControlStateConfiguration; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Czas (minuty) powrotu do sprawdzenia stanu kontrolnego.
        /// </summary>
        public byte Timeout {
            get;
            private set;
        }

        /// <summary>
        /// Flaga: określa czy włączony zostanie pierwszy tryb wykonawczy po przejściu
        /// w stan kontrolny z trybu eksploatacyjnego.
        /// </summary>
        public bool FirstModeInExploitationMode {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Konstruuje konfigurację stanów kontrolnych.
        /// </summary>
        /// <param name="timeout">Czas (minuty) powrotu do sprawdzenia stanu kontrolnego.</param>
        /// <param name="firstModeInExploitationMode">Flaga: określa czy włączony zostanie pierwszy
        ///  tryb wykonawczy po przejściu w stan kontrolny z trybu eksploatacyjnego.</param>
        public ControlStateConfiguration(byte timeout, bool firstModeInExploitationMode) {
            this.Timeout = timeout;
            this.FirstModeInExploitationMode = firstModeInExploitationMode;
        }

        #region public static ControlStateConfiguration Decode(byte encodedData)

        /// <summary>
        /// Odkodowuje konfigurację stanów kontrolnych.
        /// </summary>
        /// <param name="encodedData">Zakodowane dane.</param>
        /// <returns>Konfiguracja stanów kontrolnych.</returns>
        public static ControlStateConfiguration Decode(byte encodedData) {
            // Decode takes a single byte, not an array, unlike the other registers. The low 7 bits
            // hold the timeout in minutes (0–127), and bit 7 holds the first-mode flag.
            byte timeout = (byte)(encodedData & 0x7F);
            bool firstModeInExploitationMode = (encodedData & 0x80) > 0;

            return new ControlStateConfiguration(timeout, firstModeInExploitationMode);
        }
        #endregion

        #region public byte Encode()

        /// <summary>
        /// Enkoduje konfigurację stanów kontrolnych.
        /// </summary>
        /// <returns>Zakodowane dane.</returns>
        public byte Encode() {
            // The timeout is masked to 7 bits before the flag is added, so the two never overlap.
            // A timeout above 127 loses its top bit; for example, 200 is written as 72.
            return (byte)((this.Timeout & 0x7F) + (this.FirstModeInExploitationMode ? 0x80 : 0));
        }
        #endregion

        /// <summary>
        /// Only the upper bound is checked. A null destination or a negative index makes the array
        /// access throw instead of ArgumentException.
        /// </summary>
        void IRegister.Encode(byte[] destination, int index) {
            if (index >= destination.Length)
                throw new ArgumentException("index");

            destination[index] = Encode();
        }
    }
}
