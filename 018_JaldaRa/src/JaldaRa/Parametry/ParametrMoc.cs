/*
 * Wraps a one-byte power setting that the code reduces to two levels. Any raw value up to 24
 * counts as one level and anything above as the other. Decoding normalises the value to 8 or 40,
 * and ToString picks one of two localized names by the same threshold of 24.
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
    public class ParametrMoc : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrMoc()
        {
        }

        public ParametrMoc(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrMoc(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            // Stores whatever TypeConverter.GetByte returns; ToByteArray and ToString accept it
            // only as a boxed byte.
            this.Wartość = TypeConverter.GetByte(Wartość);
        }

        public override byte[] ToByteArray()
        {
            try
            {
                byte[] mess = new byte[1];
                if (this.Wartość != null && this.Wartość.GetType() == typeof(byte))
                {
                    mess[0] = (byte)this.Wartość;
                }
                else
                {
                    // A non-byte value is encoded as 0 with the error flag set.
                    BłądKodowania = true;
                }

                return mess;
            }
            catch (Exception)
            {
                return null;
            }
        }


        public override string ToString()
        {
            if (this.Wartość != null && this.Wartość.GetType() == typeof(byte))
            {
                // Both decoded values fall on opposite sides of this test: 8 picks the first name
                // and 40 the second.
                if ((byte)Wartość <= 24)
                    return Language.GetString(InkNames.ni19_dws);
                else
                    return Language.GetString(InkNames.ni20_mbus);
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Example: a raw 20 decodes as 8 and a raw 30 as 40, so a round trip keeps only
                // which side of 24 the value was on.
                if (data[0] <= 24)
                    Wartość = (byte)8;
                else
                    Wartość = (byte)40;
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

    }
}
