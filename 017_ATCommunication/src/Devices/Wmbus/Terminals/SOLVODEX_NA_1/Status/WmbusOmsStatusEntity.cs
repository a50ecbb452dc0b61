using System.Collections.Generic;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Status
{
/// <summary>
/// One set status flag and the event types tied to it.
/// </summary>
public class WmbusOmsStatusEntity
    {
        /// <summary>
        /// Gets/sets WmbusOmsStatusCodes
        /// </summary>
        public WmbusOmsStatusCodes Status { get; internal set; }

        /// <summary>
        /// Gets/sets events
        /// </summary>
        public IEnumerable<Types> Events { get; internal set; }

        /// <summary>
        /// Gets information about this instance
        /// </summary>
        public override string ToString()
        {
            return string.Format("Status: {0}", this.Status);
        }
    }
}
