/*
 * Turns three diagnostic bytes into the start times of three 2.5 µs windows and prints each window
 * on its own line. ToByteArray returns null, so the value is only read.
 */
using System;
using System.Text;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [SerializableAttribute()]
    public class ParametrDiagnostyka123 : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrDiagnostyka123() : base() { }
        public override byte[] ToByteArray() { return null; }

        public ParametrDiagnostyka123(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrDiagnostyka123(Urządzenie urządzenie, byte nrRejestru, object Wartość)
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
                // Only the first three bytes are used; a shorter array throws, which only sets the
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
            // A start of 20 comes from a raw byte of 0 and is shown as the fixed text instead of a
            // window.
            if (val == 20)
            {
                return "Brak odbicia";
            }
            // The window runs from the start to the start plus 2.5, using the current culture's
            // decimal separator. Example: raw byte 2 gives start 15, shown as "15 - 17.5 µs".
            return string.Format("{0} - {1} µs", val, val + 2.5M);
        }

        private decimal DekodujOdbicie(byte data)
        {
            // Each raw step moves the start 2.5 down from 20, so bytes above 8 give negative
            // starts. The value is computed as a double and then converted to decimal.
            return (decimal)(20d - data * 2.5);
        }
    }
}
