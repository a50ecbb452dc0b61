/*
 * Communication failure whose message is the error name; for example, DatabaseWriteError gives the
 * message "DatabaseWriteError".
 */
using System;

namespace Torroza.Terminals
{
    public class CommunicationException : Exception
    {
        public CommunicationErrorTypes CommunicationError { get; set; }

        public CommunicationException(CommunicationErrorTypes error, Exception innerException = null) : base(error.ToString(), innerException)
        {
            CommunicationError = error;
        }
    }
}
