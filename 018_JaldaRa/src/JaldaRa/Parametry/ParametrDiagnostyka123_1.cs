/*
 * Converts three diagnostic bytes into three times in microseconds using fixed linear formulas,
 * and lists them one per line with the unit. ToByteArray returns null.
 */
using System;
using System.Text;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [SerializableAttribute()]
    public class ParametrDiagnostyka123_1 : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrDiagnostyka123_1() : base() { }
        public override byte[] ToByteArray() { return null; }

        public ParametrDiagnostyka123_1(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrDiagnostyka123_1(Urządzenie urządzenie, byte nrRejestru, object Wartość)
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

                    // AppendLine leaves a line break after the last entry.
                    stringBuilder.AppendLine(string.Format("{0} {1}", val, Conversion.DekodujJednostki(Jednostki.us)));
                }
                return stringBuilder.ToString();
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                decimal[] polaAzm = new decimal[3];
                // The first two bytes share one formula and the third uses another. Results are
                // rounded to two decimals with Math.Round's default round-to-even rule. Example:
                // byte 10 gives 10.67 here and 68.29 for the third formula; byte 1 gives 23.099
                // before rounding.
                polaAzm[0] = Math.Round( -1.381M * data[0] + 24.48M, 2);
                polaAzm[1] = Math.Round( -1.381M * data[1] + 24.48M, 2);
                polaAzm[2] = Math.Round((-1.245M) * data[2] + 80.74M, 2);
                Wartość = polaAzm;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

    }
}
