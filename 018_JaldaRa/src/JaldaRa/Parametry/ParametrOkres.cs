/*
 * Stores a period in seconds as a byte and maps it to a one-byte register that holds four times
 * the value. Decoding divides by four, encoding multiplies by four, and ToString appends the
 * seconds unit.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrOkres : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrOkres() : base() { }

        public ParametrOkres(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrOkres(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            // The value is normalised to byte because ToByteArray and ToString accept only an
            // exact byte value.
            this.Wartość  = TypeConverter.GetByte(Wartość);
        }

        public override byte[] ToByteArray()
        {
            try
            {
                byte data = 0;
                if (Wartość != null && Wartość.GetType() == typeof(byte))
                {
                    // For example, 7 becomes 28. Only values up to 63 still fit in the byte after
                    // multiplying by 4.
                    data = (byte)((byte)Wartość * 4);
                }
                else
                {
                    // A missing or non-byte value still returns a one-byte array holding 0, and
                    // the flag marks the failure.
                    BłądKodowania = true;
                }
                return new byte[] { data };
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(byte))
            {
                return String.Format("{0} {1}", Wartość.ToString(), Conversion.DekodujJednostki(Enum.Jednostki.s));
            }
            else
            {
                return "-";
            }
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Integer division drops the remainder, so 30 decodes to 7, which encodes back to
                // 28. An empty array throws and sets the flag.
                Wartość = (byte)(data[0] / 4);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
