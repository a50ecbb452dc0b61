/*
 * Decodes a ten-byte event record made of four parts. Two 3-byte clock stamps sit at offsets 0 and
 * 3, a count byte at 6, and a 3-byte duration at 7. The provider's device date supplies the year
 * bits that the stamps lack, and a null provider throws.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
	using System;

	using Apt.Utils.Conversion;

	public class EventData1 : EventDataBase
	{
		public byte Count;
		public TimeSpan Duration;
		public RtcClock3B FirstOccurence;

		public RtcClock3B LastOccurence;

		internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
		{
			if (deviceDateTimeProvider == null)
			{
				throw new ArgumentNullException("deviceDateTimeProvider");
			}

			DateTime? deviceDateTime = deviceDateTimeProvider.DateAndTime;

			FirstOccurence = new RtcClock3B(deviceDateTime, 0, encodedData);
			LastOccurence = new RtcClock3B(deviceDateTime, 3, encodedData);
			Count = encodedData[6];
			uint seconds = encodedData.ToUInt32(7, 3, true);
			// The duration is counted in ten-second units, so a raw value of 6 gives 60 seconds.
			Duration = TimeSpan.FromSeconds(seconds * 10);
		}

		public override string ToString()
		{
			return string.Format
				("first: {0}, last: {1}, count: {2}, duration: {3}",
				FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
				LastOccurence != null ? LastOccurence.ToString() : string.Empty,
				Count,
				Duration.TotalSeconds);
		}
	}
}
