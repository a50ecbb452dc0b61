/*
 * Holds an archive size and an optional date, both fixed at construction because their setters are
 * private.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
	public class ArchiveParameters
	{
		public ushort Size
		{
			get;
			private set;
		}

		public DateTime? Date
		{
			get;
			private set;
		}

		public ArchiveParameters(ushort size, DateTime? date)
		{
			Date = date;
			Size = size;
		}
	}
}
