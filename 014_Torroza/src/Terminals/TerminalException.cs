/*
 * Terminal failure whose message is the name of its TerminalExceptionTypes value, which is also
 * kept in TerminalErrorType.
 */
using System;

namespace Torroza.Terminals
{
    public class TerminalException : Exception
    {
        public TerminalExceptionTypes TerminalErrorType { get; set; }

        public TerminalException(TerminalExceptionTypes error, Exception innerException = null) : base(error.ToString(), innerException)
        {
            TerminalErrorType = error;
        }
    }
}
