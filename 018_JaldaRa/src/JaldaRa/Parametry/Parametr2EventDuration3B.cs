/*
 * Decodes a three-byte unsigned count of ten-second units into a TimeSpan in Wartość. The event
 * classes pass it a three-byte slice, and the constructor decodes immediately.
 */
using System;
using ATCompactLib.Converters;
using JaldaRa.Urzadzenia;
using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class Parametr2EventDuration3B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        DateTime _dt;

        #endregion

        #region Konstruktory

        public Parametr2EventDuration3B() : base() { }

        public Parametr2EventDuration3B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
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
                // data[0] is the low byte, so {0x06, 0x00, 0x00} gives 6 units, or 60 seconds. The
                // maximum, 16777215 times 10, still fits in an Int32.
                var x = ((data[2] & 0xff) << 16) | ((data[1] & 0xff) << 8) | (data[0] & 0xff);
                // A slice shorter than three bytes throws before this point and sets
                // BłądDekodowania instead.
                Wartość = TimeSpan.FromSeconds(x * 10);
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
