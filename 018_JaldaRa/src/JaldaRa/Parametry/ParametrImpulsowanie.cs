/*
 * Wraps a single-byte register holding the device's impulse type code, which ToString turns into a
 * name through Impulsowanie.PobierzNazwę.
 */
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using InkasentLang;
using System;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrImpulsowanie : Parametr
    {
        public override object Wartość { get; set; }

        public ParametrImpulsowanie()
        {
        }

        public ParametrImpulsowanie(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            // Decoding reads no device data, so the device here only serves the name lookup above,
            // which throws if urządzenie is null.
            DekodujWartość(dane);
        }

        public ParametrImpulsowanie(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            try
            {
                byte[] mess = new byte[1];
                // A null value encodes as 0; any other value is converted to a byte.
                if (this.Wartość != null)
                {
                    // Convert.ToByte accepts any convertible value, such as an int passed to the
                    // value constructor. For values outside 0 to 255 or types it cannot convert,
                    // it throws and the method returns null.
                    mess[0] = Convert.ToByte(this.Wartość);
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
            // Only a boxed byte is named. An int stored through the value constructor prints as a
            // dash, even though it still encodes.
            if (this.Wartość != null && this.Wartość.GetType() == typeof(byte))
            {
                return Impulsowanie.PobierzNazwę((byte)Wartość).ToString();
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Only the first byte is read; an empty or null array goes to the catch.
                Wartość = (byte)data[0];
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

    }
}
