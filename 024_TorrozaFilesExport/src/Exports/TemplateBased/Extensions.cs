/*
 * Extension helpers used by template-based export. They round and format numbers according to
 * RoundSettings, turn the end-of-line choice into its characters, and turn the encoding choice
 * into a .NET Encoding. Number formatting always rounds first through Round, which scales the
 * value by ten to the power of the decimal places, applies the chosen rounding mode and scales
 * back. The CutOff mode is the exception: it truncates to a whole number before any formatting.
 */
using System;
using System.Globalization;
using System.Text;
using Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings;

namespace Torroza.Files.Export.Exports.TemplateBased
{
    static class Extensions
    {
        public static string GetString(this RoundSettings roundSettings, double value)
            => GetString(roundSettings, (decimal)value);

        public static string GetString(this RoundSettings roundSettings, double? value)
            => GetString(roundSettings, (decimal?)value);

        public static string GetString(this RoundSettings roundSettings, decimal value)
        {
            if (roundSettings == null)
            {
                throw new ArgumentNullException(nameof(roundSettings));
            }

            value = Round(roundSettings, value);
            // Formatting in the invariant culture always yields '.', which is then swapped for the
            // configured separator. With CutOff and 2 places, 12.789 is truncated to 12 and
            // printed as "12.00".
            var valueString = value.ToString($"F{roundSettings.NumberOfDecimalPlaces}", CultureInfo.InvariantCulture);
            return roundSettings.DecimalSeparator == '.' ? valueString : valueString.Replace('.', roundSettings.DecimalSeparator);
        }

        public static string GetString(this RoundSettings roundSettings, decimal? value)
        {
            if (roundSettings == null)
            {
                throw new ArgumentNullException(nameof(roundSettings));
            }

            value = Round(roundSettings, value);
            if (!value.HasValue)
            {
                return string.Empty;
            }

            // CutOff takes a different path in the nullable overload. The truncated value is
            // printed with the default ToString in the current culture, with no fixed places and
            // no separator swap, so 12.789 gives "12" here.
            if (roundSettings.Rounding == FloatPointRounding.CutOff)
            {
                return value.ToString();
            }

            var valueString = value.Value.ToString($"F{roundSettings.NumberOfDecimalPlaces}", CultureInfo.InvariantCulture);
            return roundSettings.DecimalSeparator == '.' ? valueString : valueString.Replace('.', roundSettings.DecimalSeparator);
        }

        public static decimal? Round(this RoundSettings roundSettings, decimal? value)
        {
            if (roundSettings == null)
            {
                throw new ArgumentNullException(nameof(roundSettings));
            }

            if (value.HasValue)
            {
                return Round(roundSettings, value.Value);
            }

            return null;
        }

        public static decimal Round(this RoundSettings roundSettings, decimal value)
        {
            if (roundSettings == null)
            {
                throw new ArgumentNullException(nameof(roundSettings));
            }

            // CutOff ignores NumberOfDecimalPlaces and always drops the whole fraction.
            if (roundSettings.Rounding == FloatPointRounding.CutOff)
            {
                return Math.Truncate(value);
            }
            
            // Worked example for Round with 2 places: 12.345 becomes 1234.5, rounds away from zero
            // to 1235, and divides back to 12.35. For RoundDown with 1 place, -1.234 becomes
            // -12.34, floors to -13, and gives -1.3.
            var scale = (int)Math.Pow(10, roundSettings.NumberOfDecimalPlaces);
            value *= scale;
            value = Round(roundSettings.Rounding, value);
            value /= scale;
            return value;
        }

        public static string GetString(this EndOfLineSeparatorType separatorType)
        {
            // Any value outside the three defined members throws.
            switch (separatorType)
            {
                case EndOfLineSeparatorType.Cr:
                    return "\r";

                case EndOfLineSeparatorType.Lf:
                    return "\n";

                case EndOfLineSeparatorType.Crlf:
                    return "\r\n";
            }

            throw new ArgumentOutOfRangeException(nameof(separatorType));
        }

        public static Encoding GetEncoding(this EncodingType encodingType)
        {
            switch (encodingType)
            {
                // Ansi1250 and CentralEuropeanWindows1250 both resolve to code page 1250.
                // CentralEuropeanIso88592 uses code page 28592.
                case EncodingType.Ansi1250:
                    return Encoding.GetEncoding(1250);

                case EncodingType.CentralEuropeanIso88592:
                    return Encoding.GetEncoding(28592);

                case EncodingType.CentralEuropeanWindows1250:
                    return Encoding.GetEncoding(1250);

                case EncodingType.Utf8:
                    // The flag controls the byte order mark: Utf8 writes none, and
                    // Utf8WithSignature writes one.
                    return new UTF8Encoding(false);

                case EncodingType.Utf8WithSignature:
                    return new UTF8Encoding(true);
            }

            throw new ArgumentOutOfRangeException(nameof(encodingType));
        }

        private static decimal Round(this FloatPointRounding rounding, decimal value)
        {
            switch (rounding)
            {
                case FloatPointRounding.NoChange:
                    return value;

                case FloatPointRounding.CutOff:
                    return Math.Truncate(value);

                case FloatPointRounding.Round:
                    // Midpoints round away from zero, so 2.5 becomes 3 and -2.5 becomes -3.
                    return Math.Round(value, MidpointRounding.AwayFromZero);

                case FloatPointRounding.RoundDown:
                    return Math.Floor(value);

                case FloatPointRounding.RoundUp:
                    return Math.Ceiling(value);
            }

            throw new ArgumentOutOfRangeException(nameof(rounding));
        }
    }
}
