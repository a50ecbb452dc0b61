/*
 * Read-only flow value decoded from one register byte through the static WyliczWartość, which
 * accepts either a device or just a TypImpulsowania. The result depends on the pulse factor from
 * Impulsowanie.PobierzImpulsowanieM3. ToString shows the value in m³/h, with localized text for
 * the decimal.MinValue and decimal.MaxValue cases.
 */
using System;
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrPrzepływVar2 : Parametr
    {
        /// <summary>
        /// Public bounds for the register byte. WyliczWartość enforces only the lower one, by
        /// turning 0 into 1.
        /// </summary>
        public const byte MinimalnaWartośćRejestru = 1;
        public const byte MaksymalnaWartośćRejestru = 255;

        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrPrzepływVar2() : base() { }

        public ParametrPrzepływVar2(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrPrzepływVar2(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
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
                if ((decimal)Wartość == decimal.MinValue)
                {
                    return InkasentLang.Language.GetString(42);
                }
                if ((decimal)Wartość == decimal.MaxValue)
                {
                    return InkasentLang.Language.GetString(218);
                }
                return String.Format("{0} {1}", ((decimal)Wartość).ToString("F3"), Conversion.DekodujJednostki(Jednostki.m3_h));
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
                // The device supplies its TypImpulsowania to the static calculation. An empty
                // array throws and sets the flag.
                Wartość = ParametrPrzepływVar2.WyliczWartość(data[0], Urządzenie);
                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

        public static decimal WyliczWartość(byte rejestr, JaldaRa.Rejestry.TypImpulsowania impulsowanie)
        {
            decimal IndywidualneImpulsowanie = Impulsowanie.PobierzImpulsowanieM3(impulsowanie);
            // 0 is treated as 1 so the division below cannot fail, and it then yields the largest
            // result, 120 times the factor.
            if (rejestr == 0)
            {
                rejestr = 1;
            }

            // 120 / rejestr is integer division, so 7 gives 17 and any byte above 120 gives 0. The
            // product is rounded to three decimals.
            return Math.Round((120 / rejestr) * IndywidualneImpulsowanie, 3);

        }

        public static decimal WyliczWartość(byte rejestr, Urządzenie urzadzenie)
        {
            // This overload reads TypImpulsowania from the device, so urzadzenie must not be null.
            return WyliczWartość(rejestr, urzadzenie.TypImpulsowania);
            
        }
    }
}
