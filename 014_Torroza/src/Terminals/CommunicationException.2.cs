/*
 * Carries a CommunicationErrorTypes value, and the message is the enum member's name; for example,
 * DatabaseNotFound gives the message "DatabaseNotFound".
 */
using System;

namespace Torroza.Terminals
{
    public class CommunicationException : Exception
    {
        public CommunicationErrorTypes CommunicationError { get; set; }

        public CommunicationException(CommunicationErrorTypes error, Exception innerException = null)
            : base(error.ToString(), innerException)
        {
            CommunicationError = error;
        }

    }
}
