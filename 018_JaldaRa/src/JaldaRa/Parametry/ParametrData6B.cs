/*
 * Converts a six-byte date and time record (second, minute, hour, day, month, year minus 2000) to
 * and from a DateTime. DateTime.MinValue marks a value that could not be decoded, and ToString
 * shows it as "-".
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrData6B : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrData6B() : base() { }

        public override byte[] ToByteArray()
        {
            if (Wartość != null && Wartość.GetType() == typeof(DateTime))
            {
                // The year byte cannot hold a year before 2000, so for such years, as for a value
                // that is not a DateTime, null is returned.
                if( ((DateTime)Wartość).Year >= 2000 )
                {
                    DateTime data = (DateTime)Wartość;
                    return new byte[] { (byte)data.Second, (byte)data.Minute, (byte)data.Hour, (byte)data.Day, (byte)data.Month, (byte)(data.Year - 2000) };
                }
            }
            return null;
        
        }

        public ParametrData6B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrData6B(Urządzenie urządzenie, byte nrRejestru, object Wartość)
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
                if (((DateTime)Wartość) == DateTime.MinValue)
                {
                    return "-";
                }

                return ((DateTime)Wartość).ToString();
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            // Set before decoding so that a failed decode leaves MinValue rather than the previous
            // value, and ToString then shows "-".
            Wartość = DateTime.MinValue;

            try
            {
                // Each byte maps to one field and there is no weekday byte. Example: year byte 7
                // becomes 2007.
                Wartość = new DateTime(2000 + data[5], data[4], data[3], data[2], data[1], data[0]);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
