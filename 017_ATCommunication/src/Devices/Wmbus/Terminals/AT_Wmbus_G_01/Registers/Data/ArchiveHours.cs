/*
 * Holds an archive's size, optional date and hourly records exactly as given to the constructor.
 * The records array is kept by reference, so later changes by the caller show through.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
	public class ArchiveHours
	{
		public int  Size
		{
			get;
			private set;
		}

		public DateTime? Date
		{
			get;
			private set;
		}

		public uint[] Records
		{
			get;
			private set;
		}

		public ArchiveHours(int size, DateTime? date, uint[] records)
		{
			Records = records;
			Date = date;
			Size = size;
		}
	}
}
