using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Data
{
    /// <summary>
    /// Liczniki restartów
    /// </summary>
    public class Resets
    {
        /// <summary>
        /// Liczba restartów typu WatchdDog (pierwszy segment)
        /// </summary>
        public UInt16 Wdr { get; private set; }

        /// <summary>
        /// Liczba restartów typu Brown out - spadek napięcia (drugi segment)
        /// </summary>
        public UInt16 Bor { get; private set; }

        /// <summary>
        /// Liczba restartów typu External (trzeci segment)
        /// </summary>
        public UInt16 Extr { get; private set; }

        /// <summary>
        /// Inicjalizuje instancję klasy Resets.
        /// </summary>
        /// <param name="resetsData">
        /// Tablica danych reprezentujących liczniki restartów.
        /// </param>
        public Resets(byte[] resetsData)
        {
            if (resetsData == null)
                throw new ArgumentNullException("resetsData");

            // The data holds three 16-bit counters, 2 bytes each, so any length other than 6 is
            // rejected. A wrong length raises FormatException, not ArgumentException, so callers
            // must catch that type.
            if (resetsData.Length != 6)
                throw new FormatException("Incorrect input data length");

            // The counters sit at offsets 0, 2 and 4, in the order Wdr, Bor, Extr.
            Wdr = resetsData.ToUInt16(0, true);
            Bor = resetsData.ToUInt16(2, true);
            Extr = resetsData.ToUInt16(4, true);
        }

        /// <summary>
        /// Inicjalizuje instancję klasy Resets.
        /// </summary>
        /// <param name="wdr">
        /// Zawartość pola Wdr.
        /// </param>
        /// <param name="bor">
        /// Zawartość pola Bor.
        /// </param>
        /// <param name="extr">
        /// Zawartość pola Extr.
        /// </param>
        public Resets(UInt16 wdr, UInt16 bor, UInt16 extr)
        {
            Wdr = wdr;
            Bor = bor;
            Extr = extr;
        }

        public override string ToString()
        {
            // For example, counters 3, 0 and 12 print as "Wdr: 3 Bor: 0 Extr: 12".
            return string.Format("Wdr: {0} Bor: {1} Extr: {2}", Wdr, Bor, Extr);
        }
    }
}
