/*
 * Internal disposable contract: a settable slave address byte and a read-only ActionType.
 */
using AT.Communication.Protocols.Modbus.Rtu.Data;
using System;

namespace AT.Communication.Protocols.Modbus.Rtu.Commands
{
    interface IModCommands : IDisposable
    {
        byte SlaveId { set; get; }

        ActionType ActionType { get; }
    }
}
