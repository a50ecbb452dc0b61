/*
 * Maps IETF culture names to the language Types enum and back, throwing ApplicationException for
 * an empty string or an unsupported language.
 */
using System;

namespace Torroza.Assets.Languages
{
    public static class LanguageTypeToIetfStaticConverter
    {
        public static Types Convert(string value)
        {
            if (string.IsNullOrEmpty(value)) throw new ApplicationException("Nierozpoznany typ języka. Wymagany format xx-XX.");
            // Matching is case-insensitive because the input is lowered first, so "PL-pl" and
            // "pl-PL" both give Pl. A bare "pl" falls to the default case and throws.
            switch (value.ToLower())
            {
                case "pl-pl": return Types.Pl;
                case "en-us": return Types.En;
                case "de-de": return Types.De;
                case "es-es": return Types.Es;
                case "ru-ru": return Types.Ru;
                case "cs-cz": return Types.Cs;
                case "nb-no": return Types.No;
                case "it-it": return Types.It;
                case "sv-se": return Types.Se;
                default: throw new ApplicationException("Nierozpoznany typ języka. Wymagany format xx-XX.");
            }
        }

        public static string ConvertBack(Types value)
        {
            // Each returned string is accepted by Convert, so Convert(ConvertBack(x)) gives back x
            // for all nine members. IsPlCulture compares the pl-PL result with the culture name
            // ordinally.
            switch (value)
            {
                case Types.Pl: return "pl-PL";
                case Types.En: return "en-US";
                case Types.De: return "de-DE";
                case Types.Es: return "es-ES";
                case Types.Ru: return "ru-RU";
                case Types.Cs: return "cs-cz";
                case Types.No: return "nb-no";
                case Types.It: return "it-IT";
                case Types.Se: return "sv-SE";
                default: throw new ApplicationException("Nierozpoznany typ języka. Uzupełnij konwerter.");
            }
        }
    }
}
