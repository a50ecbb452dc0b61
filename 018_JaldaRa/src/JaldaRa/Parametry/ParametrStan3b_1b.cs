/*
 * Converts a number with two decimals between a double in Wartość and four bytes: the hundredths
 * first, then a three-byte whole part.
 */
using System;
using System.Text;
using ATCompactLib.Converters;
using MyBitConverter = Apt.Utils.Conversion.BitConverterExtension;
using JaldaRa.Urzadzenia;
using ATCompactLib.Straty;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrStan3b_1b : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        #endregion

        #region Konstruktory

        public ParametrStan3b_1b() : base() { }

        #endregion

        #region Przesłonięte metody klasy Object

        public override byte[] ToByteArray()
        {
            // Wartość must hold a boxed double, or this cast throws.
            double d = (double)Wartość;
            Byte[] b3b = MyBitConverter.GetBytes((UInt32)d, true);
            // For 12345.25, the whole part 12345 fills bytes 1–3 and (d * 100) % 100 gives 25 for
            // byte 0. A whole part above 16777215 loses its fourth byte.
            return new byte[4]{(byte)((d * 100) % 100), b3b[0], b3b[1], b3b[2]};
        }
        public ParametrStan3b_1b(Urządzenie urządzenie, byte nrRejestru, byte[] dane, Int32 index)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane, index);
        }

        public ParametrStan3b_1b(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }
        /// <summary>
        /// Zwraca wartość parametru jako string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(double))
                return ((double)Wartość).ToString();
            else
                return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            DekodujWartość(data, 0);
        }
        public void DekodujWartość(byte[] data, Int32 index)
        {
            try
            {
                var tmp = MyBitConverter.ToUInt32(data, index, true);
                // Shifting right by 8 drops the word's lowest byte. In the layout ToByteArray
                // writes, that is the hundredths byte at data[index], which leaves the three-byte
                // whole part.
                tmp >>= 8;
                // Adding the hundredths as a double makes Wartość a double, so {25, 0x39, 0x30,
                // 0x00} decodes to 12345.25 and ToString can format it.
                Wartość = tmp + data[index] / 100.0;
                BłądDekodowania = false;
            }
            catch (Exception){ BłądDekodowania = true; }
        }
        #endregion

    }
}
