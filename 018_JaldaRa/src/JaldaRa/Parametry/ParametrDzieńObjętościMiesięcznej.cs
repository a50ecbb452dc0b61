/*
 * Holds a single day-number byte. Decoding takes the first byte, encoding sends it with any day
 * above 28 replaced by 255, and ToString shows 255 as language string 362 and other values as
 * numbers.
 */
using System;
using System.Text;
using JaldaRa.Urzadzenia;
using InkasentLang;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrDzieńObjętościMiesięcznej : Parametr
    {
        public override object Wartość { get; set; }
        public ParametrDzieńObjętościMiesięcznej() : base() { }

        public override byte[] ToByteArray()
        {
            try
            {
                byte dzień = 0;
                // A value that is not an exact byte is sent as 0 and sets BłądKodowania.
                if (Wartość != null && Wartość.GetType() == typeof(byte))
                {
                    dzień = (byte)Wartość;
                }
                else
                {
                    BłądKodowania = true;
                }
                // Days 29 to 254 are all sent as 255, so writing 30 and reading it back gives 255.
                // Values 0 to 28 pass unchanged.
                if (dzień > 28) dzień = 255;

                return new byte[] { dzień };
            }
            catch
            {
                return null;
            }
        }

        public ParametrDzieńObjętościMiesięcznej(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public ParametrDzieńObjętościMiesięcznej(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            // The value goes through TypeConverter.GetByte because ToByteArray and ToString accept
            // only a byte.
            this.Wartość = TypeConverter.GetByte(Wartość);
        }
        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(byte))
            {
                return ((byte)Wartość) != 255 ? ((byte)Wartość).ToString() : Language.GetString(362);
            }
            return "-";
        }
        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // There is no range check here: any byte, including 29 to 254, is stored as read.
                Wartość = data[0];
                BłądDekodowania = false;
            }
            catch
            {
                BłądDekodowania = true;
            }
        }
    }
}
