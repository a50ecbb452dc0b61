/*
 * Decodes a three-byte unsigned value and stores it in Wartość as a decimal divided by 1000. The
 * event classes build it from a three-byte slice, and the constructor decodes immediately.
 */
using System;
using ATCompactLib.Converters;
using JaldaRa.Urzadzenia;

using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class Parametr2EventCapacity3B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        DateTime _dt;

        #endregion

        #region Konstruktory

        public Parametr2EventCapacity3B() : base() { }

        public Parametr2EventCapacity3B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        #endregion

        #region Przesłonięte metody klasy Object

        public override byte[] ToByteArray()
        {
            return null;
        }
        /// <summary>
        /// Zwraca wartość parametru jako string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }


        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // data[0] is the low byte and data[2] the high byte, so {0x10, 0x27, 0x00} gives
                // 10000 and a Wartość of 10.000. The largest value, 16777215, gives 16777.215.
                var x = ((data[2] & 0xff) << 16) | ((data[1]& 0xff) << 8) | (data[0]& 0xff);
                // Fewer than three bytes throw before this line, which sets BłądDekodowania and
                // keeps the old Wartość.
                Wartość = x / (decimal)1000.0;
                BłądDekodowania = false;
            }
            catch (Exception)
            { BłądDekodowania = true; }
        }


        public void SetDateTime(DateTime iDt)
        {
            _dt = iDt;
        }

        #endregion

    }
}
