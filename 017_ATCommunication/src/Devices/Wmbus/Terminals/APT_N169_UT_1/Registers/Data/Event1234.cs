/*
 * Decodes a 13-byte event record: three 3-byte clock stamps based on the device's current date, a
 * count byte at index 9 and a 3-byte duration at indexes 10 to 12. A null date provider throws
 * before any field changes.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
	public class Event1234 : EventDataBase
	{
		public RtcClock3B FirstOccurence;
		public RtcClock3B LastOccurenceBegining;
		public RtcClock3B LastOccurenceEnd;
		public byte Count;
		public TimeSpan Duration;

		internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
		{

			if (deviceDateTimeProvider == null)
			{
				throw new ArgumentNullException("deviceDateTimeProvider");
			}

			DateTime? baseDateTime = deviceDateTimeProvider.DateAndTime;
			FirstOccurence = new RtcClock3B(baseDateTime, 0, encodedData);
			LastOccurenceBegining = new RtcClock3B(baseDateTime, 3, encodedData);
			LastOccurenceEnd = new RtcClock3B(baseDateTime, 6, encodedData);
			Count = encodedData[9];
			uint d = encodedData.ToUInt32(10, 3, true);
			// The raw duration counts 10-second units, so a raw value of 6 becomes 60 seconds.
			Duration = TimeSpan.FromSeconds( d * (10));
		}
	}
}
