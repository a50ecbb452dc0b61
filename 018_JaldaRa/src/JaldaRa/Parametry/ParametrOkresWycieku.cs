/*
 * Holds a leak period in minutes as a decimal, while the register stores it as a multiple of the
 * period kept in register 0x0b as a ParametrOkresMin1b. Both directions fetch that period through
 * its ToByteArray, so register 0x0b must already be in Urządzenie.Parametry before this one is
 * encoded or decoded. Decoding multiplies the register byte by the period, and encoding divides by
 * it.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrOkresWycieku : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrOkresWycieku()
            : base()
        {
        }

        public ParametrOkresWycieku(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrOkresWycieku(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            // This byte is returned whenever a check below fails, the period is zero, or the
            // conversion throws.
            byte data = 0x11;
            try
            {
                // Both the value type and the stored parameter type must match exactly; a
                // different type under 0x0b skips encoding.
                if (Wartość != null && Wartość.GetType() == typeof(decimal) && Urządzenie.Parametry.ContainsKey(0x0b) && Urządzenie.Parametry[0x0b].GetType() == typeof(ParametrOkresMin1b))
                {
                    ParametrOkresMin1b okresPomiędzyOdczytami = (ParametrOkresMin1b)Urządzenie.Parametry[0x0b];
                    if (okresPomiędzyOdczytami != null)
                    {
                        var okresPomiędzyOdczytamiBytes = okresPomiędzyOdczytami.ToByteArray();
                        // A period whose own encoding failed is not used.
                        if (okresPomiędzyOdczytamiBytes.Length == 1 && okresPomiędzyOdczytami.BłądKodowania == false)
                        {
                            var okres = okresPomiędzyOdczytamiBytes[0];
                            if (okres != 0)
                            data = (byte)((decimal)Wartość / okres);
                            BłądKodowania = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                BłądKodowania = true;
            }
            return new byte[] { data };
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(decimal))
            {
                return String.Format("{0} {1}", ((decimal)Wartość).ToString("F1"), Conversion.DekodujJednostki(Jednostki.min));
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
                if (Urządzenie.Parametry.ContainsKey(0x0b) && Urządzenie.Parametry[0x0b].GetType() == typeof(ParametrOkresMin1b))
                {
                    ParametrOkresMin1b okresPomiędzyOdczytami = (ParametrOkresMin1b)Urządzenie.Parametry[0x0b];
                    if (okresPomiędzyOdczytami != null)
                    {
                        var okresPomiędzyOdczytamiBytes = okresPomiędzyOdczytami.ToByteArray();
                        if (okresPomiędzyOdczytamiBytes.Length == 1)
                        {
                            var okres = okresPomiędzyOdczytamiBytes[0];
                            // For example, register byte 3 with a period of 15 gives 45 minutes.
                            Wartość = (decimal)(data[0] * okres);
                            BłądDekodowania = false;
                            return;
                        }
                    }
                }
                // This is reached when register 0x0b is missing, holds another type, or its
                // encoding is not a single byte.
                BłądDekodowania = true;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
