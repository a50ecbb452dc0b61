/*
 * Passes a register's raw bytes through unchanged. Decoding stores the data array as the value,
 * encoding returns it, and ToString lists each byte as a decimal number on its own line.
 */
using System;
using System.Text;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrBajt2 : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrBajt2() : base() { }

        public override byte[] ToByteArray()
        {
            try
            {
                // A null Wartość casts to null without error; only a value that is not a byte
                // array throws and sets BłądKodowania.
                return (byte[])Wartość;
            }
            catch (Exception)
            {
                BłądKodowania = true;
                return null;
            }
        }

        public ParametrBajt2(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrBajt2(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(byte[]))
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (byte val in (byte[])Wartość)
                {
                    // AppendLine leaves a line break after the last byte, so the returned string
                    // ends with one.
                    stringBuilder.AppendLine(val.ToString());
                }
                return stringBuilder.ToString();
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // The caller's array object itself is stored, so later changes the caller makes to
                // it show in Wartość and in ToByteArray.
                Wartość = data;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
