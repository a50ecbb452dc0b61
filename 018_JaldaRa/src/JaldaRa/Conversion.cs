using System;
using JaldaRa.Enum;

namespace JaldaRa
{
    /// <summary>
    /// Konwersje wspólne dla parametrów i rejestrów: opis jednostki i zapis liczby impulsów.
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        /// Zwraca oznaczenie jednostki do wyświetlenia za wartością (np. "m3/h"); Brak daje pusty tekst.
        /// </summary>
        public static string DekodujJednostki(Jednostki jednostka)
        {
            switch (jednostka)
            {
                case Jednostki.dBm: return "dBm";
                case Jednostki.l: return "l";
                case Jednostki.l_h: return "l/h";
                case Jednostki.m3: return "m3";
                case Jednostki.m3_h: return "m3/h";
                case Jednostki.min: return "min";
                case Jednostki.s: return "s";
                case Jednostki.V: return "V";
                case Jednostki.us: return "µs";
                case Jednostki.uA: return "µA";
                case Jednostki.stC: return "°C";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Liczba impulsów jako 4 bajty, najmłodszy pierwszy - odwrotność dekodowania w ParametrObjętość.
        /// </summary>
        public static byte[] ImpulsyToByteArr(int impulsy)
        {
            return new byte[] { (byte)impulsy, (byte)(impulsy >> 8), (byte)(impulsy >> 16), (byte)(impulsy >> 24) };
        }
    }
}
