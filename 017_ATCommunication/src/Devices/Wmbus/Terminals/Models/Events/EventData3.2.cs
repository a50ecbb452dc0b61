/*
 * Decodes a nine-byte event record. First and last 3-byte clock stamps sit at offsets 0 and 3, and
 * a 3-byte duration in ten-second units sits at offset 6, so a raw 30 yields 300 seconds. The
 * device date fills in the year, and a null provider throws.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
	using System;

	using Apt.Utils.Conversion;

	public class EventData3 : EventDataBase
	{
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
			uint seconds = encodedData.ToUInt32(6, 3, true);
			Duration = TimeSpan.FromSeconds(seconds * 10);
		}

		public override string ToString()
		{
			return string.Format(
				"first: {0}, last: {1}, duration: {2}",
				FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
				LastOccurence != null ? LastOccurence.ToString() : string.Empty,
				Duration.TotalSeconds);
		}
	}
}
