/*
 * Turns three diagnostic bytes into the start times of 2.5 µs windows and prints each on its own
 * line. It uses a language string for the no-window case and the unit text from Conversion.
 * ToByteArray returns null.
 */
using System;
using System.Text;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [SerializableAttribute()]
    public class ParametrDiagnostyka123_2 : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrDiagnostyka123_2() : base() { }
        public override byte[] ToByteArray() { return null; }

        public ParametrDiagnostyka123_2(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrDiagnostyka123_2(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }
        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(decimal[]))
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (decimal val in (decimal[])Wartość)
                {
                    stringBuilder.AppendLine(DecimalToString(val));
                }
                return stringBuilder.ToString();
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Only the first three bytes are read; a shorter array throws, which only sets the
                // error flag.
                decimal[] polaAzm = new decimal[3];
                polaAzm[0] = DekodujOdbicie(data[0]);
                polaAzm[1] = DekodujOdbicie(data[1]);
                polaAzm[2] = DekodujOdbicie(data[2]);
                Wartość = polaAzm;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
        public static string DecimalToString(decimal val)
        {
            // A start of exactly 20 comes from a raw byte of 0 and is shown as language string 44
            // instead of a range.
            if (val == 20)
            {
                return InkasentLang.Language.GetString(44);
            }
            // Example: start 15.0 prints as "15.0 - 17.5" followed by the unit text, using the
            // current culture's decimal separator.
            return string.Format("{0} - {1} {2}", val, val + 2.5M, Conversion.DekodujJednostki(Jednostki.us));
        }
        private decimal DekodujOdbicie(byte data)
        {
            // Computed entirely in decimal, so the scale of 2.5M carries into the result: byte 2
            // gives 15.0. Bytes above 8 give negative starts.
            return 20M - data * 2.5M;
        }
    }
}
