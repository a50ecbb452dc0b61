/*
 * Decodes a six-byte event record: a 3-byte clock stamp at offset 0, then a 3-byte duration at
 * offset 3 in ten-second units. ToString prints the stamp and the duration in seconds.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
	using System;

	using Apt.Utils.Conversion;

	public class EventData2 : EventDataBase
	{
		public TimeSpan Duration;
		public RtcClock3B FirstOccurence;

		internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
		{
			if (deviceDateTimeProvider == null)
			{
				throw new ArgumentNullException("deviceDateTimeProvider");
			}

			DateTime? deviceDateTime = deviceDateTimeProvider.DateAndTime;

			FirstOccurence = new RtcClock3B(deviceDateTime, 0, encodedData);
			uint seconds = encodedData.ToUInt32(3, 3, true);
			Duration = TimeSpan.FromSeconds(seconds * 10);
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", FirstOccurence, Duration.TotalSeconds);
		}
	}
}
