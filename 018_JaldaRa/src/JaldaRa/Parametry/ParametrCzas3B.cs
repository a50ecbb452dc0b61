/*
 * Converts a time of day between a TimeSpan in Wartość and a three-byte wire form: a 16-bit word
 * with hours in its low five bits and minutes in the next six, followed by a seconds byte. One
 * constructor decodes from an offset in a larger buffer, another takes a ready value, and the
 * inherited DekodujWartość decodes from offset 0.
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
    public class ParametrCzas3B : Parametr
    {
        #region Pola / Właściwości

        public override object Wartość { get; set; }
        #endregion

        #region Konstruktory

        public ParametrCzas3B() : base() { }

        #endregion

        #region Przesłonięte metody klasy Object

        public override byte[] ToByteArray()
        {
            // The bytes are built from the current time of day on the system clock.
            TimeSpan dt = DateTime.Now.TimeOfDay;
            // Minutes sit above bit 5 and hours in the low five bits, so 14:37 packs to (37 << 5) |
            // 14 = 1198, as DekodujWartość reads it.
            var data = MyBitConverter.GetBytes((UInt16)((dt.Minutes << 5) | (ushort)dt.Hours), true);
            return new byte[3]{data[0], data[1], (byte)(dt.Seconds)};
        }
        public ParametrCzas3B(Urządzenie urządzenie, byte nrRejestru, byte[] dane, Int32 index)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane, index);
        }

        /// <summary>
        /// This constructor stores the value as given, with no decoding, so BłądDekodowania keeps
        /// its default of false.
        /// </summary>
        public ParametrCzas3B(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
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
            // Only a DateTime in Wartość is formatted; any other type, and null, give "-".
            if (Wartość != null && Wartość.GetType() == typeof(DateTime))
                return ((DateTime)Wartość).ToString();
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
                // The word is read with the same converter and flag that ToByteArray uses to write
                // it.
                UInt16 tmp = MyBitConverter.ToUInt16(data, index, true);
                var h = tmp & 0x1F;
                // Five bits cap the hour field at 31, and six bits cap the minutes at 63.
                var m = (tmp >> 5) & 0x3F;
                // The seconds come from data[index + 2]. A short array or an out-of-range field
                // throws, which sets BłądDekodowania and leaves Wartość as it was.
                Wartość = new TimeSpan((Int32)h, (Int32)m, (Int32)data[index + 2]);
                BłądDekodowania = false;
            }
            catch (Exception){ BłądDekodowania = true; }
        }
        #endregion

    }
}
