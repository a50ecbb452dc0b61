/*
 * Converts between a pulse setting and a volume. A register byte is cast to TypImpulsowania, each
 * value maps to litres per pulse, and the methods turn volumes into pulse counts or pulse counts
 * into volumes, in cubic metres or in litres.
 */
using System;

namespace JaldaRa.Rejestry
{/// <summary>
 /// Każde urządzenie ma rejest impulsowania, określający co ile litrów wodomierz ma zapisywać ramkę poprzez wmbus.
 /// Klasa worzy listę impulsowań oraz konwertuje je na ilość litrów
 /// </summary>
    public class Impulsowanie
    {
        /// <summary>
        /// A plain cast with no range check; an undefined byte gets an empty name from PobierzNazwę
        /// and is counted as 1 l/imp.
        /// </summary>
        public static TypImpulsowania DekodujRejestr(byte rejestr)
        {
            return (TypImpulsowania)rejestr;
        }

        /// <summary>
        /// Seven whole or half settings are offered here. The 0.25, 0.33, 33.33 and 333.33 types
        /// are still named and converted when read from a device.
        /// </summary>
        public static TypImpulsowania[]  PobierzImpulsowania()
        {
            return new TypImpulsowania[] { TypImpulsowania.Impulsowanie_1, TypImpulsowania.Impulsowanie_2_5, TypImpulsowania.Impulsowanie_10, TypImpulsowania.Impulsowanie_25, TypImpulsowania.Impulsowanie_100, TypImpulsowania.Impulsowanie_250, TypImpulsowania.Impulsowanie_1000 };
        }
        public static string PobierzNazwę(byte typImpulsowania)
        {
            return PobierzNazwę((TypImpulsowania)typImpulsowania);
        }
        public static string PobierzNazwę(TypImpulsowania typImpulsowania)
        {
            switch (typImpulsowania)
            {
                case TypImpulsowania.Impulsowanie_1:
                    return "1 l/imp";
                case TypImpulsowania.Impulsowanie_2_5:
                    return "2.5 l/imp";
                case TypImpulsowania.Impulsowanie_10:
                    return "10 l/imp";
                case TypImpulsowania.Impulsowanie_25:
                    return "25 l/imp";
                case TypImpulsowania.Impulsowanie_100:
                    return "100 l/imp";
                case TypImpulsowania.Impulsowanie_250:
                    return "250 l/imp";
                case TypImpulsowania.Impulsowanie_1000:
                    return "1000 l/imp";
                case TypImpulsowania.Impulsowanie_0_25:
                    return "0.25 l/imp";
                case TypImpulsowania.Impulsowanie_033:
                    return "0.33 l/imp";
                case TypImpulsowania.Impulsowanie_33_3:
                    return "33.33 l/imp";
                case TypImpulsowania.Impulsowanie_333_3:
                    return "333.33 l/imp";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Volume in m³: litres per pulse divided by 1000 gives m³ per pulse, e.g. 1.5 m³ at 2.5
        /// l/imp is 1.5 / 0.0025 = 600. Math.Round on decimal rounds halves to even, and the int
        /// cast throws on overflow.
        /// </summary>
        public static int PobierzLiczbęImpulsów(decimal Objętość, TypImpulsowania typImpulsowania)
        {
            decimal impulsowanie = PobierzImpulsowanie(typImpulsowania);
            impulsowanie = impulsowanie / 1000;
            return (int)Math.Round((Objętość / impulsowanie), 0);
        }

        /// <summary>
        /// Volume in litres, e.g. 25 l at 10 l/imp is 2.5, which rounds to 2 because halves go to
        /// even.
        /// </summary>
        public static int PobierzLiczbęImpulsówL(decimal Objętość, TypImpulsowania typImpulsowania)
        {
            decimal impulsowanie = PobierzImpulsowanie(typImpulsowania);
            return (int)Math.Round((Objętość / impulsowanie), 0);
        }

        /// <summary>
        /// Volume in m³ converted to litres, divided by litres per pulse and rounded, then encoded as bytes.
        /// E.g. 1 m³ at 10 l/imp gives 100.
        /// </summary>
        public static byte[] PobierzTablicęImpulsów(decimal Objętość, TypImpulsowania typImpulsowania)
        {
            decimal impulsowanie = PobierzImpulsowanie(typImpulsowania);
            return Conversion.ImpulsyToByteArr((int)Math.Round((Objętość / impulsowanie) * 1000, 0));
        }

        /// <summary>
        /// Pulses times litres per pulse, divided by 1000, rounded to 3 decimals. E.g. 3 pulses at
        /// 0.33 l/imp is 0.99…9 l, about 0.00099…9 m³, which rounds to 0.001.
        /// </summary>
        public static decimal ObliczObjętość(int Impulsy, TypImpulsowania typImpulsowania)
        {
            decimal impulsowanie = PobierzImpulsowanie(typImpulsowania);
            decimal objętość = (Impulsy * impulsowanie) / 1000;
            return Math.Round(objętość, 3);
        }

        /// <summary>
        /// Same as ObliczObjętość, but the result stays in litres.
        /// </summary>
        public static decimal ObliczObjętośćL(int Impulsy, TypImpulsowania typImpulsowania)
        {
            decimal impulsowanie = PobierzImpulsowanie(typImpulsowania);
            decimal objętość = (Impulsy * impulsowanie);
            return Math.Round(objętość, 3);
        }

        /// <summary>
        /// The third-litre settings are stored as 28-digit decimals, so the rounding in the callers
        /// is needed. Any unlisted value counts as 1 l/imp.
        /// </summary>
        public static decimal PobierzImpulsowanie(TypImpulsowania typImpulsowania)
        {
            switch (typImpulsowania)
            {
                case TypImpulsowania.Impulsowanie_1:
                    return 1M;
                case TypImpulsowania.Impulsowanie_2_5:
                    return 2.5M;
                case TypImpulsowania.Impulsowanie_10:
                    return 10M;
                case TypImpulsowania.Impulsowanie_25:
                    return 25M;
                case TypImpulsowania.Impulsowanie_100:
                    return 100M;
                case TypImpulsowania.Impulsowanie_250:
                    return 250M;
                case TypImpulsowania.Impulsowanie_1000:
                    return 1000M;
                case TypImpulsowania.Impulsowanie_0_25:
                    return 0.25M;
                case TypImpulsowania.Impulsowanie_033:
                    return 0.3333333333333333333333333333M; 
                case TypImpulsowania.Impulsowanie_33_3:
                    return 33.333333333333333333333333333M;
                case TypImpulsowania.Impulsowanie_333_3:
                    return 333.33333333333333333333333333M;
                default:
                    return 1M;
            }
        }

        /// <summary>
        /// m³ per pulse, e.g. 2.5 l/imp gives 0.0025.
        /// </summary>
        public static decimal PobierzImpulsowanieM3(TypImpulsowania typImpulsowania)
        {
            return PobierzImpulsowanie(typImpulsowania)/1000;
        }

        public static decimal PobierzImpulsowanie(byte impulsowanie)
        {
            return PobierzImpulsowanie((TypImpulsowania)impulsowanie);
        }

    }
}
