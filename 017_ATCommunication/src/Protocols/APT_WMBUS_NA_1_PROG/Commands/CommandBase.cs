/*
 * Base class for this protocol's commands. It adds a one-byte command type and an encoding that
 * subclasses must supply. It also gives each command a timeout that subclasses may change.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands
{
    public abstract class CommandBase : CommandDataBase
    {
        public abstract byte CommandType { get; }

        protected abstract override byte[] OnEncode();

        public TimeSpan Timeout { get; protected set; }

        protected CommandBase()
        {
            // Five seconds, since this TimeSpan constructor takes days, hours, minutes and
            // seconds.
            Timeout = new TimeSpan(0, 0, 0, 5);
        }
    }
}
