/*
 * Holds two voltages as a decimal array, each sent as one byte at 21.1 counts per volt. Decoding
 * divides each byte by 21.1 and rounds to two decimals, and encoding multiplies and rounds to a
 * whole byte. ToString writes one voltage per line with the volt unit.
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
    public class ParametrNapięcia2 : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrNapięcia2()
        {
        }

        public override byte[] ToByteArray()
        {
            try
            {
                // A non-array value gives null here, so the indexing below throws and the method
                // returns null. An array shorter than two does the same.
                decimal[] napięcia = this.Wartość as decimal[];
                // Encoding rounds to the nearest count: 3.60 V * 21.1 = 75.96, which becomes 76
                // and decodes back as 3.60 V. A voltage above about 12.1 V overflows the byte
                // cast and lands in the catch.
                return new byte[] {(byte)Math.Round(napięcia[0] * 21.10m), (byte)Math.Round(napięcia[1] * 21.10m) };
            }
            catch (Exception)
            {
            }
            return null;
        }

        public ParametrNapięcia2(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrNapięcia2(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.Wartość = Wartość;
        }

        public override string ToString()
        {
            if (this.Wartość != null && this.Wartość.GetType() == typeof(decimal[]))
            {
                StringBuilder sb = new StringBuilder();
                foreach (decimal n in (decimal[])this.Wartość)
                {
                    // Prints every element of the array, whatever its length, one per line.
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
                decimal[] napięcia = new decimal[2];
                // Example: 76 / 21.1 = 3.6019, stored as 3.60. The cast makes the division
                // decimal; on the next line the byte is promoted anyway because 21.1m is decimal.
                napięcia[0] = Math.Round((decimal)data[0] / 21.1m, 2);
                napięcia[1] = Math.Round(data[1] / 21.1m, 2);
                Wartość = napięcia;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                // A frame shorter than two bytes or a null frame sets the error flag and leaves
                // Wartość as it was.
                BłądDekodowania = true;
            }
        }

    }
}
