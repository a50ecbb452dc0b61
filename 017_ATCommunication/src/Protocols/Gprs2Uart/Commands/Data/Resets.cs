/*
 * Holds three 16-bit counters, Wdr, Bor and Extr, either parsed from a 6-byte block or given
 * directly, and formats them for display.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Data
{
    /// <summary>
    /// Klasa opisuj¹ca reset w HB
    /// </summary>
    public class Resets
    {
        public ushort Wdr { get; private set; }

        public ushort Bor { get; private set; }

        public ushort Extr { get; private set; }

        /// <summary>
        /// Inicjalizuje now¹ instancjê <see cref="Resets"/>
        /// </summary>
        /// <param name="resetsData">Dane reset'ów</param>
        public Resets(byte[] resetsData)
        {

            if (resetsData == null)
            {
                throw new ArgumentNullException("resetsData");
            }
            // Exactly 6 bytes are required, two per counter. Any other length throws
            // FormatException, and null throws ArgumentNullException.
            if (resetsData.Length != 6)
            {
                throw new FormatException("Incorrect input data length");
            }
            // The counters sit at offsets 0, 2 and 4, each read with the same ToUInt16 flag.
            Wdr = resetsData.ToUInt16(0, true);
            Bor = resetsData.ToUInt16(2, true);
            Extr = resetsData.ToUInt16(4, true);
        }

        public Resets(ushort wdr, ushort bor, ushort extr)
        {
            Wdr = wdr;
            Bor = bor;
            Extr = extr;
        }

        public override string ToString()
        {
            return string.Format("Wdr: {0} Bor: {1} Extr: {2}", Wdr, Bor, Extr);
        }
    }
}
