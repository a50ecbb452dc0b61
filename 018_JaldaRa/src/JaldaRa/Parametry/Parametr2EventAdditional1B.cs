/*
 * Holds one byte of an event record as an Int32 in Wartość. The event classes create it from a
 * one-byte slice, and the constructor decodes at once.
 */
using System;
using ATCompactLib.Converters;
using JaldaRa.Urzadzenia;
using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class Parametr2EventAdditional1B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        DateTime _dt;

        #endregion

        #region Konstruktory

        public Parametr2EventAdditional1B() : base() { }

        /// <summary>
        /// The device is assigned first because the name lookup reads it.
        /// </summary>
        public Parametr2EventAdditional1B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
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
                // Masking with 0xff keeps the byte unsigned, so values run from 0 to 255 and are
                // boxed as Int32. An empty or null array throws instead and sets BłądDekodowania.
                Wartość = data[0] & 0xff;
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
