/*
 * Decodes a four-byte packed timestamp into a DateTime in Wartość, with seconds set to zero. The
 * constructor names the parameter from the device and decodes at once.
 */
using System;
using ATCompactLib.Converters;
using JaldaRa.Urzadzenia;
using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class Parametr2DateF4B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        DateTime _dt;

        #endregion

        #region Konstruktory

        public Parametr2DateF4B() : base() { }

        public Parametr2DateF4B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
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

                // The six-bit year offset from 2000 takes bits 5–7 of data[2] as its low bits and
                // bits 4–6 of data[3] as its high bits. For example, data[2] = 0x6F and data[3] =
                // 0x23 give 3 | 16 = 19, so year 2019, month 3, day 15.
                var y = 2000 + (((data[2] >> 5) & 7) | ((data[3] >> 1) & 56));
                var m = (data[3] & 15);
                var d = (data[2] & 31);

                var h = (data[1] & 31);
                var n = (data[0] & 63);
                // An invalid field, such as month 0 or hour 24, throws here and only sets
                // BłądDekodowania.
                Wartość = new DateTime(y, m, d, h, n, 0);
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
