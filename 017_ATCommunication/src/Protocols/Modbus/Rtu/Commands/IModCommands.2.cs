/*
 * Internal, disposable contract for a Modbus command: a settable slave id and the kind of action
 * it performs.
 */
using AT.Communication.Protocols.Modbus.Rtu.Data;
using System;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands
{
    internal interface IModCommands : IDisposable
    {
        Byte SlaveId { get; set; }
        ActionType ActionType { get; }
    }
}
