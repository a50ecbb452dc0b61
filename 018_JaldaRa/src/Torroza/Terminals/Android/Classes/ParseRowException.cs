/*
 * Exception type that passes its message unchanged to the base Exception.
 */
using System;

namespace Torroza.Terminals.Android.Classes
{
    public class ParseRowException : Exception

    {
        public ParseRowException(string message)
            : base(message)
        {
        }
    }
}
