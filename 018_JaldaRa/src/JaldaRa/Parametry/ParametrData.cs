/*
 * Converts a seven-byte device clock record into a DateTime, and writes the computer's current
 * local time back in the same layout.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrData : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrData() : base() { }

        public override byte[] ToByteArray()
        {
            DateTime data = DateTime.Now;
            // The layout is second, minute, hour, day of week, day, month, and year minus 2000.
            // DayOfWeek counts Sunday as 0, so the weekday byte runs from 1 for Sunday to 7 for
            // Saturday.
            return new byte[] { (byte)data.Second, (byte)data.Minute, (byte)data.Hour, (byte)((int)data.DayOfWeek+1), (byte)data.Day, (byte)data.Month, (byte)(data.Year - 2000) };
        
        }

        public ParametrData(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrData(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(DateTime))
            {
                return ((DateTime)Wartość).ToString();
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Byte 3, the weekday, is skipped because DateTime works it out itself. An
                // out-of-range field, such as month 13, throws; this only sets the error flag and
                // keeps the previous value.
                Wartość = new DateTime(2000 + data[6], data[5], data[4], data[2], data[1], data[0]);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
