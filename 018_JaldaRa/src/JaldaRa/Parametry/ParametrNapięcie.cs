/*
 * Holds one voltage as a decimal, sent as a single byte at 21.1 counts per volt. ToString shows it
 * with one decimal and a V suffix.
 */
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using InkasentLang;
using System;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrNapięcie : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrNapięcie()
        {
        }

        public override byte[] ToByteArray()
        {
            // Unlike the multi-voltage registers, a failed conversion sends a 0 byte instead of
            // returning null, with the error flag set.
            byte n = 0;
            try
            {
                // Rounds: 3.3 V * 21.1 = 69.63, which is sent as 70.
                n =(byte)Math.Round( (decimal)Wartość * 21.10m);
            }
            catch (Exception)
            {
                // Reached when Wartość is null or not a boxed decimal, since the unboxing cast
                // throws, or when the rounded product lies outside 0 to 255.
                BłądKodowania = true;
            }
            return new byte[] { n };
        }

        public ParametrNapięcie(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrNapięcie(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.Wartość = Wartość;
        }

        public override string ToString()
        {
            if (this.Wartość != null && this.Wartość.GetType() == typeof(decimal))
            {
                // F1 rounds only for display: 3.32 is shown as 3.3 V.
                return ((decimal)this.Wartość).ToString("F1") + " V";
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Example: 70 / 21.1 = 3.3175, stored as 3.32. An empty or null frame sets the
                // error flag instead.
                Wartość = Math.Round(data[0] / 21.1m, 2);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

    }
}
