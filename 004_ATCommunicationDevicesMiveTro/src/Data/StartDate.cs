/*
 * Packs an optional date and time into a 3-byte register value and unpacks it again. Decode sets
 * Date to null when all three bytes are zero or when the fields do not form a valid DateTime.
 * Encode writes the fields of Date and then ORs in the summer-time flag.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class StartDate : IRegister
	{
		int IRegister.DataLength
		{
			get { return 3; }
		}

		Register IRegister.Register
		{
			get { return Register.StartDate; }
		}

		public DateTime? Date { get; private set; }

		public bool IsSummerTime { get; private set; }

		public StartDate(DateTime? date, bool isSummerTime)
		{
			Date = date;
			IsSummerTime = isSummerTime;
		}

		public static StartDate Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			if ((index < 0) || (encodedData.Length < index + 3))
				throw new ArgumentException("index");

			// The hour is split across two bytes: its low two bits are bits 7-6 of the first byte
			// and its high three bits are bits 7-5 of the second. For example, hour 13 (01101)
			// decodes as 1 | (0x60 >> 3 = 12) = 13.
			var hour = (byte)((encodedData[index] >> 6) | ((encodedData[index + 1] & 0xE0) >> 3));
			var minutes = (byte)(encodedData[index] & 0x3F);
			var day = (byte)(encodedData[index + 1] & 0x1F);
			var isSummerTime = (encodedData[index + 2] & 0x10) != 0;

			if (encodedData[index] == 0x00 && encodedData[index + 1] == 0x00 && encodedData[index + 2] == 0x00)
				return new StartDate(null, isSummerTime);

			// The year is the top three bits of the third byte, counted from 2000, so it spans
			// 2000 to 2007. Bit 4 is the summer-time flag and bits 3-0 are the month.
			var year = encodedData[index + 2] >> 5;
			var month = (byte)(encodedData[index + 2] & 0x0F);

			// A month or day of 0, or any field out of range, makes the DateTime constructor
			// throw, and the result is a null Date instead of an error.
			try
			{
				return new StartDate(new DateTime(2000 + year, month, day, hour, minutes, 0), isSummerTime);
			}
			catch (Exception)
			{
				return new StartDate(null, isSummerTime);
			}
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			if ((index < 0) || (destination.Length < index + 3))
				throw new ArgumentException("index");

			// With no Date, the three destination bytes keep their previous contents, and only the
			// summer-time bit may be set.
			if (Date.HasValue)
			{
				var dateValue = Date.Value;

				destination[index] = (byte)((dateValue.Hour << 6) | (dateValue.Minute & 0x3F));
				destination[index + 1] = (byte)((dateValue.Hour << 3 & 0xE0) | (dateValue.Day & 0x1F));
				// The byte cast keeps only the low three bits of Year, which land in bits 7-5.
				destination[index + 2] = (byte)((dateValue.Year << 5) | (dateValue.Month & 0x0F));
			}
			if (IsSummerTime)
				destination[index + 2] |= 1 << 4;
		}
	}
}
