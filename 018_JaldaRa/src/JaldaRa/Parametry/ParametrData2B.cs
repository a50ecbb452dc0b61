/*
 * Converts a date between a DateTime in Wartość and a 16-bit word holding the day in bits 0–4, the
 * month in bits 5–8 and the year since 2000 above them. The index-less DekodujWartość instead
 * reads a seven-byte date-and-time layout.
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
    public class ParametrData2B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        #endregion

        #region Konstruktory

        public ParametrData2B() : base() { }

        #endregion

        #region Przesłonięte metody klasy Object

        public override byte[] ToByteArray()
        {
            var dt = DateTime.Now;
            // Year offset 19, month 3 and day 15 give ((19 << 4 | 3) << 5) | 15 = 9839, which the
            // indexed DekodujWartość unpacks back to the same three fields. The fields come from
            // the system clock.
            var tmp = (UInt16)(((((dt.Year - 2000) << 4) | dt.Month) << 5) | dt.Day);
            return MyBitConverter.GetBytes(tmp, true);
        }
        public ParametrData2B(Urządzenie urządzenie, byte nrRejestru, byte[] dane, Int32 index)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane, index);
        }

        /// <summary>
        /// The value is stored without decoding, so BłądDekodowania stays at its default of false.
        /// </summary>
        public ParametrData2B(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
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
            if (Wartość != null && Wartość.GetType() == typeof(DateTime))
                return ((DateTime)Wartość).ToString();
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // This layout reads seconds at byte 0, minutes at 1, hour at 2, day at 4, month at
                // 5 and the year offset at 6; byte 3 is skipped.
                Wartość = new DateTime((2000 + data[6]), data[5], data[4], data[2], data[1], data[0]);
                BłądDekodowania = false;
            }
            catch (Exception){ BłądDekodowania = true; }
        }

        public void DekodujWartość(byte[] data, Int32 index)
        {
            try
            {
                UInt16 tmp = MyBitConverter.ToUInt16(data, index, true);
                var d = tmp & 0x1F;
                tmp >>= 5;
                var m = tmp & 0xF;
                tmp >>= 4;
                var y = 2000 + tmp;
                // Day 0, month 0 or a month above 12 make the DateTime constructor throw, which
                // sets BłądDekodowania and leaves Wartość unchanged.
                Wartość = new DateTime(y, m, d);
                BłądDekodowania = false;
            }
            catch (Exception){ BłądDekodowania = true; }
        }
        #endregion

    }
}
