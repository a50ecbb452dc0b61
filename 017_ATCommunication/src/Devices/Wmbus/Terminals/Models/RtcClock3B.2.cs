/*
 * Packs a date and time into three bytes and reads it back. Byte 0 holds the low two hour bits and
 * six minute bits. Byte 1 holds the high three hour bits and the day. Byte 2 holds the low three
 * year bits, a summer-time flag and the month. Decoding needs the device date to rebuild the full
 * year.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	using System;

	public class RtcClock3B
	{
		public DateTime? Date;
		public bool SummerTime;
		public bool SaveSystemTime;

		public override string ToString()
		{
			if (!Date.HasValue)
			{
				return string.Empty;
			}

			return Date.Value.ToString("yyyy-MM-dd HH:mm");
		}

		internal RtcClock3B(DateTime? deviceDateTime, int index, byte[] encodedData)
		{
			Decode(deviceDateTime, index, encodedData);
		}

		private void Decode(DateTime? deviceDateTime, int index, byte[] encodedData)
		{
			byte hours = (byte)(((encodedData[index] & 0xC0) >> 6) | ((encodedData[index + 1] & 0xE0) >> 3));
			byte minutes = (byte)(encodedData[index] & 0x3F);
			byte dayOfMonth = (byte)(encodedData[index + 1] & 0x1F);

			// Three zero bytes mean no stamp, and Date stays null.
			if (encodedData[index] == 0 && encodedData[index + 1] == 0 & encodedData[index + 2] == 0)
			{
				return;
			}

			SummerTime = (encodedData[index + 2] & 0x10) != 0;

			if (!deviceDateTime.HasValue)
			{
				return;
			}

			int year = ((encodedData[index + 2] & 0xE0) >> 5) | (deviceDateTime.Value.Year & 0xFFF8);

			// The three stored bits select a year inside the device year's eight-year block, and a
			// year after the device year falls back one block. Example: device year 2020 with
			// stored bits 6 gives 2022, so 2014 is used.
			if (year > deviceDateTime.Value.Year)
			{
				year -= 0x8;
			}

			var month = (byte)(encodedData[index + 2] & 0xF);

			Date = new DateTime(year, month, dayOfMonth, hours, minutes, 0);
		}

		internal byte[] Encode()
		{
			DateTime date;
			// SaveSystemTime takes precedence and encodes the local clock; if neither it nor Date
			// is set, three zero bytes are written.
			if (SaveSystemTime)
			{
				date = DateTime.Now;
			}
			else if (Date.HasValue)
			{
				date = Date.Value;
			}
			else
			{
				return new byte[3];
			}

			var data = new byte[3];
			data[0] = (byte)(((date.Hour << 6) & 0xC0) | (date.Minute & 0x3F));
			data[1] = (byte)(((date.Hour << 3) & 0xE0) | (date.Day & 0x1F));
			data[2] = (byte)(((date.Year << 5) & 0xE0) | (date.Month & 0xF));

			if (SummerTime)
			{
				data[2] |= 0x10;
			}

			return data;
		}
	}
}
