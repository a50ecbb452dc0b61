/*
 * Decodes an eleven-byte record. It holds three three-byte timestamps at offsets 0, 3 and 6, a
 * count at byte 9 and a profile identifier at byte 10.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class EventData9
	{
		public byte Count;

		public RtcClock3B LastOccurence1;

		public RtcClock3B LastOccurence2;

		public RtcClock3B LastOccurence3;

		public byte ProfileIdentificator;

		private IDateTimeProvider _deviceDateTimeProvider;

		/// <summary>
		/// Must be called before Decode, because Decode reads the provider without checking it for
		/// null.
		/// </summary>
		public void SetDeviceDateTimeProvider(IDateTimeProvider deviceDateTimeProvider)
		{
			if (deviceDateTimeProvider == null)
				throw new System.ArgumentNullException("deviceDateTimeProvider");
			_deviceDateTimeProvider = deviceDateTimeProvider;
		}

		public void Decode(byte[] encodedData)
		{
			// The device time is read once, so all three timestamps are built from the same
			// moment.
			var dateTime = _deviceDateTimeProvider.DateAndTime;
			LastOccurence1 = new RtcClock3B(dateTime, 0, encodedData);
			LastOccurence2 = new RtcClock3B(dateTime, 3, encodedData);
			LastOccurence3 = new RtcClock3B(dateTime, 6, encodedData);
			Count = encodedData[9];
			ProfileIdentificator = encodedData[10];
		}

		/// <summary>
		/// Prints empty text for timestamps that have not been decoded; the profile identifier is
		/// not printed.
		/// </summary>
		public override string ToString()
		{
			return
				string.Format(
					"last 1: {0}, last 2: {1},  last 3: {2}, count: {3}",
					LastOccurence1 != null ? LastOccurence1.ToString() : string.Empty,
					LastOccurence2 != null ? LastOccurence2.ToString() : string.Empty,
					LastOccurence3 != null ? LastOccurence3.ToString() : string.Empty, Count);
		}
	}
}
