/*
 * Immutable error record naming the table and row id where something failed, with a message and an
 * optional exception that defaults to null.
 */
using System;
using Torroza.Models.Models.Errors;

namespace Torroza.Terminals.Android.Classes
{
    internal class Error : IError
    {
        public int Id { get; }
        public string TableName { get; }
        public string Message { get; }
        public Exception Exception { get; }

        public Error(string tableName, int id, string message, Exception exception = null)
        {
            TableName = tableName;
            Id = id;
            Message = message;
            Exception = exception;
        }
    }
}
