/*
 * Holds a four-byte clock with date, time, day of week, a summer-time flag and a time-change flag.
 * Bytes 0 and 1 pack the minutes, the day and the five hour bits. Byte 2 carries the ISO day of
 * week in its top three bits, the summer flag and the month. Byte 3 holds the year offset from
 * 2000 in seven bits and the time-change flag in its top bit. Encode and Decode share this layout.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	using System;

	using AT.Communication.Protocols.Wmbus.Parameters.Data;

	public class RtcClock4B
	{
		public bool ActivateTimeChange { get; set; }

		public Clock Clock { get; set; }

		public bool SaveSystemTime { get; set; }

		public bool SummerTime { get; set; }

		public RtcClock4B()
		{
			Clock = null;
		}

		public RtcClock4B(DateTime dateTime, DayOfWeek dayOfWeek, bool summerTime, bool activateTimeChange, bool saveSystemTime)
		{
			Clock = new Clock
			{
				DateAndTime = dateTime,
				DayOfWeek = dayOfWeek
			};

			SummerTime = summerTime;
			ActivateTimeChange = activateTimeChange;
			SaveSystemTime = saveSystemTime;
		}

		public RtcClock4B(byte[] encodedData)
		{
			Decode(encodedData);
		}

		public void Decode(byte[] encodedData)
		{
			byte hours = (byte)((encodedData[0] & 0xC0) >> 6 | (encodedData[1] & 0xE0) >> 3);
			byte minutes = (byte)(encodedData[0] & 0x3F);
			byte dayOfMonth = (byte)(encodedData[1] & 0x1F);
			var dayOfWeek = (byte)((encodedData[2] & 0xE0) >> 5);
			SummerTime = (encodedData[2] & 0x10) != 0;
			byte month = (byte)(encodedData[2] & 0xF);
			ActivateTimeChange = (encodedData[3] & 0x80) != 0;
			// Seven bits cover years 2000 to 2127.
			byte year = (byte)(encodedData[3] & 0x7F);

			Clock = new Clock
			{
				DateAndTime = new DateTime(2000 + year, month, dayOfMonth, hours, minutes, 0),
				DayOfWeek = DayOfWeekConverter.ToDayOfWeek((DayOfWeekIso8601)dayOfWeek)
			};

		}

		public byte[] Encode()
		{
			var encodedData = new byte[4];

			// Without a clock, four zero bytes are returned.
			if (Clock == null)
			{
				return encodedData;
			}

			var dayOfWeek = (byte)DayOfWeekConverter.ToToDayOfWeekIso8601(Clock.DayOfWeek);
			// With SaveSystemTime set, the local clock replaces the stored date and time, but the
			// day of week computed above still comes from Clock.
			DateTime date = SaveSystemTime ? DateTime.Now : Clock.DateAndTime;
			encodedData[0] = (byte)(date.Minute & 0x3F | (date.Hour << 6) & 0xC0);
			encodedData[1] = (byte)(date.Day & 0x1F | (date.Hour << 3) & 0xE0);
			encodedData[2] = (byte)(date.Month & 0x0F | (SummerTime ? 0x10 : 0) | (dayOfWeek << 5) & 0xE0);
			encodedData[3] = (byte)((date.Year - 2000) & 0x7F | (ActivateTimeChange ? 0x80 : 0));

			return encodedData;
		}

		public override string ToString()
		{
			return String.Format(
				"{0}, ST: {1}, ATC: {2}",
				Clock.DateAndTime,
				SummerTime,
				ActivateTimeChange);
		}
	}
}
