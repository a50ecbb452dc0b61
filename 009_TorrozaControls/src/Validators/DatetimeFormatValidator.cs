/*
 * Accepts a format only if formatting a fixed sample date with it in the invariant culture
 * succeeds and the text parses back with the same format.
 */
using System;
using System.Globalization;

namespace Torroza.Controls.Validators
{
    /// <summary>Checks that a text is a usable custom date-and-time format; the error is a language key.</summary>
    public class DatetimeFormatValidator
    {
        public const string InvalidFormatError = "InvalidDatetimeFormat";

        public class Result
        {
            public bool IsValid { get; set; }
            public string ErrorMessage { get; set; }
        }

        public Result Validate(string format)
        {
            var valid = false;
            if (!string.IsNullOrWhiteSpace(format))
            {
                try
                {
                    // Sample 2001-02-03 04:05:06: "yyyy-MM-dd" gives "2001-02-03", which parses
                    // back, so it is valid; a blank, empty or null format, or one that throws
                    // FormatException, is invalid.
                    var text = new DateTime(2001, 2, 3, 4, 5, 6).ToString(format, CultureInfo.InvariantCulture);
                    valid = DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
                }
                catch (FormatException) { }
            }
            return new Result { IsValid = valid, ErrorMessage = valid ? null : InvalidFormatError };
        }
    }
}
