/*
 * Holds three voltages as a decimal array, each sent as one byte at 21.1 counts per volt, in the
 * same way as the two-voltage register. Decoding divides each byte by 21.1 and rounds to two
 * decimals, so a value does not always survive a round trip unchanged.
 */
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using InkasentLang;
using System;
using System.Text;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrNapięcia3 : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrNapięcia3()
        {
        }

        public override byte[] ToByteArray()
        {
            try
            {
                // A non-array value, or an array of fewer than three elements, makes the indexing
                // throw, and null is returned.
                decimal[] napięcia = this.Wartość as decimal[];
                // Needs at least three elements and rounds to the nearest count:
                // 3.0 V * 21.1 = 63.3, which is sent as 63.
                return new byte[] { (byte)Math.Round(napięcia[0] * 21.10m), (byte)Math.Round(napięcia[1] * 21.10m), (byte)Math.Round(napięcia[2] * 21.10m) };
            }
            catch (Exception)
            {
            }
            return null;
        }

        public ParametrNapięcia3(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrNapięcia3(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.Wartość = Wartość;
        }

        public override string ToString()
        {
            // Any decimal array prints, whatever its length, with one line per element.
            if (this.Wartość != null && this.Wartość.GetType() == typeof(decimal[]))
            {
                StringBuilder sb = new StringBuilder();
                foreach (decimal n in (decimal[])this.Wartość)
                {
                    sb.AppendLine(string.Format("{0} {1}", n, Conversion.DekodujJednostki(Jednostki.V)));
                }
                return sb.ToString();
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                decimal[] napięcia = new decimal[3];
                // Example: 63 / 21.1 = 2.9858, stored as 2.99, so 3.0 V encoded as 63 comes back
                // as 2.99 V.
                napięcia[0] = Math.Round((decimal)data[0] / 21.1m, 2);
                napięcia[1] = Math.Round(data[1] / 21.1m, 2);
                napięcia[2] = Math.Round(data[2] / 21.1m, 2);
                Wartość = napięcia;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                // A frame shorter than three bytes or a null frame sets the error flag; Wartość is
                // left as it was.
                BłądDekodowania = true;
            }
        }

    }
}
