/*
 * Describes one error by id, table name, message and underlying exception.
 */
using AT.Models.Devices;
using System;

namespace Torroza.Models.Models.Errors
{
    public interface IError
    {
        int Id { get; }

        string TableName { get; }

        string Message { get; }

        Exception Exception { get; }
    }
}
