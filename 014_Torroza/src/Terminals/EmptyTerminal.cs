/*
 * A placeholder terminal that is never available, serves no device types and cannot connect.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices;

namespace Torroza.Terminals
{
    public class EmptyTerminal : TerminalBase
    {
	    public override event TerminalEventHandler IsAvaibleChanged;

	    public override bool IsAvaible => false;

	    public override Types Type => Types.NoTerminal;

        protected override void OnDisposing()
	    {
	    }

        /// <summary>
        /// Connect on this terminal still starts the worker thread, which stores this exception in
        /// Error and raises Disconnected.
        /// </summary>
        protected override DatabaseBase ConnectToDatabase()
	    {
		    throw new ApplicationException("EmptyTerminal cannot connect to database");
	    }

	    protected override void OnDisconnecting(DatabaseBase database)
	    {
		    throw new ApplicationException("EmptyTerminal cannot connect to database");
	    }

        /// <summary>
        /// Builds a new, empty list on every read.
        /// </summary>
        public override List<AT.Models.Devices.Types> ServedDeviceTypes => new List<AT.Models.Devices.Types>();
    }
}
