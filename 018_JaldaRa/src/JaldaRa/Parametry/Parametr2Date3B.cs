/*
 * Decodes a three-byte packed timestamp into a DateTime in Wartość, with seconds always zero. The
 * event parameter classes build one of these for each timestamp slice, and the constructor runs
 * the decode.
 */
using System;
using JaldaRa.Urzadzenia;
using ATCompactLib.Converters;
using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class Parametr2Date3B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        DateTime _dt;

        #endregion

        #region Konstruktory

        public Parametr2Date3B() : base() { }

        public Parametr2Date3B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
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
                var y = DateTime.Now.Year;
                var d = ((data[2] >> 5) & 7);
                // Steps y down to the latest year, not after the current one, whose low three bits
                // equal d. With a current year of 2021 and d = 6, the loop stops at 2015, and the
                // next line yields 2008 | 6 = 2014.
                for (; (((y & 0xFFF8) | (d & 0x7))) > y; --y) ;
                y = ((y & 0xFFF8) | (d & 0x7));

                // Month is the low four bits of data[2], day the low five of data[1] and minute
                // the low six of data[0]. The hour takes bits 6–7 of data[0] as its low bits and
                // bits 5–7 of data[1] above them. An impossible field, such as month 0, throws and
                // sets BłądDekodowania.
                Wartość = new DateTime(y, data[2] & 0xf, data[1] & 0x1f, ((data[0] >> 6) & 0x3) | ((data[1] >> 3) & 0x1C), data[0] & 0x3f, 0);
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
