/*
 * Decodes a two-byte count and shows it with a language string chosen by whether the count is 1.
 * ToByteArray returns null, so the value is read-only.
 */
using System;
using System.Text;
using JaldaRa.Urzadzenia;
using InkasentLang;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrDniBaterii : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrDniBaterii() : base() { }
        public override byte[] ToByteArray() { return null; }

        public ParametrDniBaterii(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrDniBaterii(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }
        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(ushort))
            {
                ushort ts = (ushort)Wartość;
                // Language string 361 is used only for a count of exactly 1, and 360 for every
                // other count, including 0.
                return string.Format("{0} {1}", ts, ts == 1 ? Language.GetString(361) : Language.GetString(360));
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // The count is little-endian: data[0] is the low byte, so {0x2C, 0x01} gives 300.
                // Fewer than two bytes throw, which only sets the error flag.
                Wartość = (ushort)(data[1] << 8 | data[0]);
                BłądDekodowania = false;
            }
            catch
            {
                BłądDekodowania = true;
            }
        }
    }
}
