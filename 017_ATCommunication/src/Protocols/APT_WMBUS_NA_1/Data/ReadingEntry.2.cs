/*
 * A plain holder for one stored reading: the pulse-count field, a volume and a timestamp. The
 * pulse field is created once and never replaced.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
	public class ReadingEntry
	{
        public NumberOfPulses112 NumberOfPulses { get; } = new NumberOfPulses112();

		public decimal Volume { get; set; }

		public DateTime DateTime {get; set;}
	}
}
