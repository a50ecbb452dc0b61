using System;
using System.Globalization;

namespace JaldaRa
{
    /// <summary>
    /// Sprowadza wartość podaną do zapisu (object) do typu, którego oczekuje parametr.
    /// </summary>
    public static class TypeConverter
    {
        public static byte GetByte(object wartość)
        {
            return Convert.ToByte(wartość, CultureInfo.InvariantCulture);
        }

        public static ushort GetUInt16(object wartość)
        {
            return Convert.ToUInt16(wartość, CultureInfo.InvariantCulture);
        }

        public static decimal GetDecimal(object wartość)
        {
            return Convert.ToDecimal(wartość, CultureInfo.InvariantCulture);
        }
    }
}
