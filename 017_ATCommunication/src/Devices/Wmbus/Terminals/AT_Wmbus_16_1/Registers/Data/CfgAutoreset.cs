/*
 * Holds a list of event types to reset and a ResetAfter count. ToString joins the events through
 * an extension that formats each item.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class CfgAutoreset
	{
		public IList<Types> EventsToReset { get; set; }

		public ushort ResetAfter { get; set; }

		public override string ToString()
		{
			return String.Format("ResetAfter: {0}, EventsToReset: {1}", ResetAfter, EventsToReset.ToString(e => e.ToString()));
		}
	}
}
