using System;
using System.Linq;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    internal static class DayOfWeekConverter
    {
        /// <summary>
        /// .NET counts Sunday as 0, while ISO 8601 counts it as 7. Monday to Saturday keep their
        /// numbers 1-6.
        /// </summary>
        public static DayOfWeekIso8601 ToToDayOfWeekIso8601(DayOfWeek dayOfWeek)
        {
            var enumVal = (Byte)dayOfWeek;
            var conv = (enumVal == 0) ? 7 : enumVal; // Shift from [0;6] to [1;7] range
            return (DayOfWeekIso8601)((Byte)conv);
        }

        public static DayOfWeek ToDayOfWeek(DayOfWeekIso8601 dayOfWeek)
        {
            // Taking the remainder modulo 7 maps ISO Sunday (7) back to 0, and leaves 1-6 as they
            // are.
            return (DayOfWeek)((Byte)dayOfWeek % 7); // if dayOfWeek=7 then result is 0 wich is DayOfWeek.Sunday
        }
    }
}
