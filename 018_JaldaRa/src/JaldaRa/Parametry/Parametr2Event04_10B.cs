/*
 * Splits a ten-byte event record into a Parametr array in Wartość: timestamps at bytes 0–2 and
 * 3–5, a count at byte 6 and a capacity value at bytes 7–9. The children reuse this object's
 * device and register number and decode their slices as they are built.
 */
using System;
using ATCompactLib.Converters;
using JaldaRa.Urzadzenia;
using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class Parametr2Event04_10B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        DateTime _dt;

        #endregion

        #region Konstruktory

        public Parametr2Event04_10B() : base() { }

        /// <summary>
        /// The device is assigned first because the name lookup and every child parameter depend on
        /// it.
        /// </summary>
        public Parametr2Event04_10B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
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
                // Fewer than ten bytes make an Array.Copy throw, which flags BłądDekodowania and
                // keeps the old Wartość. Children record their own decode failures separately.
                var zdarzenie = new Parametr[4];
                zdarzenie[0] = new Parametr2Date3B(Urządzenie, NrRejestru, data);
                
                var d = new byte[3];
                Array.Copy(data, 3, d, 0, 3);
                zdarzenie[1] = new Parametr2Date3B(Urządzenie, NrRejestru, d);

                d = new byte[1];
                Array.Copy(data, 6, d, 0, 1);
                zdarzenie[2] = new Parametr2EventCount1B(Urządzenie, NrRejestru, d);
                
                d = new byte[3];
                Array.Copy(data, 7, d, 0, 3);
                // Bytes 7–9 become a 24-bit value divided by 1000 through
                // Parametr2EventCapacity3B.
                zdarzenie[3] = new Parametr2EventCapacity3B(Urządzenie, NrRejestru, d);

                Wartość = zdarzenie;
                BłądDekodowania = false;
            }
            catch (Exception)
            { BłądDekodowania = true; }
        }


        public void setDateTime(DateTime iDT)
        {
            _dt = iDT;
        }

        #endregion

    }
}
