/*
 * Read-only flow value decoded from one register byte in which 0 and 255 are special. ToString
 * turns those two cases into localized text and shows other values in m³/h. Encoding yields an
 * empty array.
 */
using System;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrPrzepływVar : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrPrzepływVar() : base() { }

        public ParametrPrzepływVar(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrPrzepływVar(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            return new byte[0];
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(decimal))
            {
                // The sentinels must be tested before formatting, or decimal.MinValue and
                // decimal.MaxValue would print as huge numbers.
                if ((decimal)Wartość == decimal.MinValue)
                {
                    return InkasentLang.Language.GetString(42);
                }
                if ((decimal)Wartość == decimal.MaxValue)
                {
                    return InkasentLang.Language.GetString(218);
                }
                return String.Format("{0} {1}", ((decimal)Wartość).ToString("F3"), Conversion.DekodujJednostki(Enum.Jednostki.m3_h));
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
                // Byte 0 is stored as decimal.MaxValue and byte 255 as decimal.MinValue. These act
                // as markers, not flows, and the division below never sees 0.
                if (data[0] == 0)
                {
                    Wartość = decimal.MaxValue;
                }
                else if (data[0] == 255)
                {
                    Wartość = decimal.MinValue;
                }
                else
                {
                    // 7200 / data[0] is integer division, so byte 7 gives 1028 instead of 1028.57.
                    // That whole number is then multiplied by Impulsowanie_m3.
                    Wartość = (decimal)(7200 / data[0]) * Impulsowanie_m3;
                }
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
