/*
 * Stands in as a terminal that is never available, reports the NoTerminal type and serves no
 * device types, returning a new empty list on each access. Calling Connect still starts the
 * connect thread, where ConnectToDatabase throws, so Error is set and Disconnected is raised.
 * IsAvaibleChanged is never raised.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices;

namespace Torroza.Terminals
{
    public class EmptyTerminal :TerminalBase
    {
        public override event TerminalBase.TerminalEventHandler IsAvaibleChanged;

        public override bool IsAvaible { get { return false; } }

        public override Types Type { get { return Types.NoTerminal; } }

        protected override void OnDisposing()
        {
        }

        protected override DatabaseBase ConnectToDatabase()
        {
            throw new Exception("EmptyTerminal cannot connect to database");
        }

        protected override void OnDisconnecting(DatabaseBase database)
        {
            throw new Exception("EmptyTerminal cannot connect to database");
        }

        public override List<AT.Models.Devices.Types> ServedDeviceTypes
        {
            get { return new List<AT.Models.Devices.Types>(); }
        }
    }
}
