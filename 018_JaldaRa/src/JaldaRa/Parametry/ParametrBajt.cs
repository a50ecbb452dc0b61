/*
 * Holds a single-byte register value: it is decoded from the first byte of the data, encoded back
 * as a one-byte array, and shown as a decimal number.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrBajt : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrBajt() : base() { }
        
        public override byte[] ToByteArray()
        {
            // If Wartość is not a byte, 0 is sent and BłądKodowania is set, so callers can tell
            // that the written byte is not the held value.
            byte val = 0;
            if (Wartość != null && Wartość.GetType() == typeof(byte))
            {
                val = (byte)Wartość;
            }
            else
            {
                BłądKodowania = true;
            }
            return new byte[] { val };
        }


        public ParametrBajt(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrBajt(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            // The object value goes through TypeConverter.GetByte because ToString and ToByteArray
            // accept only an exact byte.
            this.Wartość = TypeConverter.GetByte(Wartość);
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(byte))
            {
                return ((byte)Wartość).ToString();
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // An empty array throws here; the catch only sets the error flag and keeps the
                // previous Wartość.
                Wartość = data[0];
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
