/*
 * Holds a period in seconds as a raw byte and copies it one to one to and from a single register
 * byte, and ToString adds the seconds unit.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrOkresSekundowy1B : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrOkresSekundowy1B() : base() { }

        public ParametrOkresSekundowy1B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrOkresSekundowy1B(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            // The value is stored as byte because ToByteArray and ToString accept only an exact
            // byte. Any other type would encode as 0 with BłądKodowania set.
            this.Wartość = TypeConverter.GetByte(Wartość);
        }

        public override byte[] ToByteArray()
        {
            try
            {
                byte data = 0;
                if (Wartość != null && Wartość.GetType() == typeof(byte))
                {
                    data = (byte)Wartość;
                }
                else
                {
                    // The flag is set, but a one-byte array holding 0 is still returned, so
                    // callers must check BłądKodowania instead of the result.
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
                return String.Format("{0} {1}", Wartość.ToString(), Conversion.DekodujJednostki(Jednostki.s));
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
                // There is no scaling: the register byte is the number of seconds, and an empty
                // array is the only input that fails.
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
