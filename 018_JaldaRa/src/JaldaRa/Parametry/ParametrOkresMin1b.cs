/*
 * Holds a period in minutes as a raw byte and copies it to and from a one-byte register with no
 * scaling. ParametrOkresWycieku and ParametrPrzepływMinutowy look this parameter up under register
 * 0x0b and use its byte as their period, so its value feeds their conversions.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrOkresMin1b : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrOkresMin1b() : base() { }

        public ParametrOkresMin1b(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrOkresMin1b(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            // The value is converted to byte so the exact-type checks in ToByteArray and ToString
            // succeed.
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
                    // The array still holds 0 here. Readers such as ParametrOkresWycieku check
                    // this flag before they use the byte.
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
                return String.Format("{0} {1}", Wartość.ToString(), Conversion.DekodujJednostki(Jednostki.min));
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
                // The whole range 0 to 255 is taken as is; only an empty array fails.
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
