/*
 * Parses dd.MM.yy text, adding 2000 to the year, so "05.03.21" gives 5 March 2021; any other part
 * count gives null.
 */
using System;

namespace Torroza.Terminals.Android.Classes
{
    public static class Helper
    {
        public static DateTime? DateTimeFromString(string stringDate)
        {
            string[] splitted = stringDate.Split('.');
            return splitted.Length == 3 ? new DateTime(int.Parse(splitted[2]) + 2000, int.Parse(splitted[1]), int.Parse(splitted[0])) : default(DateTime?);
        }
    }
}
