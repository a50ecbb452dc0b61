/*
 * Wraps a TerminalExceptionTypes value, whose member name becomes the message, with an optional
 * inner exception.
 */
using System;

namespace Torroza.Terminals
{
    public class TerminalException : Exception
    {
        public TerminalExceptionTypes TerminalErrorType { get; set; }

        public TerminalException(TerminalExceptionTypes error, Exception innerException = null)
            : base(error.ToString(), innerException)
        {
            TerminalErrorType = error;
        }
    }
}
