/*
 * Communication failure raised when writing to the database; its error type is always
 * DatabaseWriteError, while the message comes from the caller.
 */
using System;
using AT.Models.Devices;
using Torroza.Terminals;

namespace Torroza.Models.Terminals
{
    public class CommunicationWriteException : Exception
    {
        public CommunicationErrorTypes CommunicationError => CommunicationErrorTypes.DatabaseWriteError;

        public CommunicationWriteException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
