/*
 * Carries the decoded settings of register 2: the set of enabled WmbusParameters, the settlement
 * day, the hour and three thresholds. Only the parameter set is checked for null, and it is stored
 * by reference. The encoder later reads the last-day flag and the day from AcDay.
 */
using System;
using System.Collections.Generic;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
	public class BasicOmsConfiguration
	{ 
		public HashSet<WmbusParameters> WmbussContent
		{
			get;
			private set;
		}

		public SettelmentDay AcDay
		{
			get;
			private set;
		}

		public byte AccHour
		{
			get;
			private set;
		}

		public byte Alarm1StThreshold
		{
			get;
			private set;
		}

		public byte Alarm2NdThreshold
		{
			get;
			private set;
		}

		public byte BlkThreshold
		{
			get;
			private set;
		}

		public BasicOmsConfiguration(HashSet<WmbusParameters> wmb, SettelmentDay accDay, byte accHour, byte alarm1StThreshold, byte alarm2NdThreshold, byte blkThreshold)
		{
			if (wmb == null)
			{
				throw new ArgumentNullException(nameof(wmb));
			}

			WmbussContent = wmb;
			AcDay = accDay;
			AccHour = accHour;
			Alarm1StThreshold = alarm1StThreshold;
			Alarm2NdThreshold = alarm2NdThreshold;
			BlkThreshold = blkThreshold;
		}
	}
}
