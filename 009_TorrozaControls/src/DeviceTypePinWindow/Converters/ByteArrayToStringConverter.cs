/*
 * Converts a byte array to uppercase two-digit hexadecimal text for a binding, and parses such
 * text back into bytes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Torroza.Controls.DeviceTypePinWindow.Converters
{
    /// <summary>A PIN's bytes as hexadecimal text ("12AB") and back.</summary>
    public class ByteArrayToStringConverter : IValueConverter
    {
        /// <summary>
        /// Anything that is not a byte array, null included, shows as empty text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is byte[] bytes ? string.Concat(bytes.Select(b => b.ToString("X2"))) : string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string ?? string.Empty;
            // Reads two characters at a time, so an odd last character is dropped: "12A" gives one
            // byte, 0x12; a non-hex pair throws FormatException.
            return Enumerable.Range(0, text.Length / 2).Select(i => byte.Parse(text.Substring(i * 2, 2), NumberStyles.HexNumber)).ToArray();
        }
    }
}
