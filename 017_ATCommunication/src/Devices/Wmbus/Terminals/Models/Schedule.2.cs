/*
 * Holds a mode schedule as eight bytes. Byte 0 packs the normal-mode hour in its low nibble and
 * the economic-mode hour minus 8 in its high nibble. Byte 1 is a Monday-first day-of-week bit
 * mask, bytes 2 to 5 a day-of-month mask, and bytes 6 and 7 a month mask. Decode rebuilds the
 * lists from the masks, and Encode builds the masks from the lists, writing a null or empty list
 * as zero. Defaults are hours 8 and 16 with empty lists.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	using System;
	using System.Collections.Generic;

	using Apt.Utils.Conversion;

	public class Schedule
	{
		public byte EconomicModeActivationHour;

		public byte NormalModeActivationHour;

		public List<byte> NormalModeDaysOfMonth;

		public List<DayOfWeek> NormalModeDaysOfWeek;

		public List<byte> NormalModeMonths;

		public Schedule()
		{
			NormalModeActivationHour = 8;
			EconomicModeActivationHour = 16;
			NormalModeDaysOfMonth = new List<byte>();
			NormalModeDaysOfWeek = new List<DayOfWeek>();
			NormalModeMonths = new List<byte>();
		}

		private void DecodeDaysOfMonth(uint data)
		{
			NormalModeDaysOfMonth = new List<byte>();
			int mask = 1;

			// Bit i stands for day i+1, so bits 0 and 30 give days 1 and 31.
			for (int i = 0; i < 31; i++)
			{
				if ((data & mask) > 0)
				{
					NormalModeDaysOfMonth.Add((byte)(i + 1));
				}

				mask <<= 1;
			}
		}

		private void DecodeDaysOfWeek(byte data)
		{
			NormalModeDaysOfWeek = new List<DayOfWeek>();
			int mask = 1;

			for (byte i = 0; i < 7; i++)
			{
				if ((data & mask) > 0)
				{
					NormalModeDaysOfWeek.Add(GetDayOfWeek(i));
				}

				mask <<= 1;
			}
		}

		private void DecodeMonths(ushort data)
		{
			NormalModeMonths = new List<byte>();
			int mask = 1;

			for (int i = 0; i < 12; i++)
			{
				if ((data & mask) > 0)
				{
					NormalModeMonths.Add((byte)(i + 1));
				}

				mask <<= 1;
			}
		}

		private UInt32 GetDaysOfMonth()
		{
			int daysOfMonth = 0;

			// Wszystkie dni miesiaca
			if (NormalModeDaysOfMonth == null || NormalModeDaysOfMonth.Count == 0)
			{
				return (byte)daysOfMonth;
			}

			int mask = 1;

			// Day numbers outside 1 to 31 and duplicates have no effect; day 5 sets bit 4, giving
			// 0x10.
			for (byte i = 1; i < 32; i++)
			{
				if (NormalModeDaysOfMonth.Contains(i))
				{
					daysOfMonth |= mask;
				}

				mask <<= 1;
			}

			return (uint)daysOfMonth;
		}

		private byte GetDaysOfWeek()
		{
			int daysOfWeek = 0;

			// Wszystkie dni tygodnia planowane, ustaw bity na 0
			if (NormalModeDaysOfWeek == null || NormalModeDaysOfWeek.Count == 0)
			{
				return (byte)daysOfWeek;
			}

			for (int i = 0; i < NormalModeDaysOfWeek.Count; i++)
			{
				daysOfWeek |= (1 << GetBitNumber(NormalModeDaysOfWeek[i]));
			}

			return (byte)daysOfWeek;
		}

		/// <summary>
		/// Maps Monday to bit 0 through Sunday to bit 6, unlike DayOfWeek where Sunday is 0;
		/// GetDayOfWeek is the inverse mapping.
		/// </summary>
		private byte GetBitNumber(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Monday:
					return 0;
				case DayOfWeek.Tuesday:
					return 1;
				case DayOfWeek.Wednesday:
					return 2;
				case DayOfWeek.Thursday:
					return 3;
				case DayOfWeek.Friday:
					return 4;
				case DayOfWeek.Saturday:
					return 5;
				case DayOfWeek.Sunday:
					return 6;
			}

			throw new ArgumentOutOfRangeException("dayOfWeek");
		}

		private DayOfWeek GetDayOfWeek(byte bitNumber)
		{
			switch (bitNumber)
			{
				case 0:
					return DayOfWeek.Monday;
				case 1:
					return DayOfWeek.Tuesday;
				case 2:
					return DayOfWeek.Wednesday;
				case 3:
					return DayOfWeek.Thursday;
				case 4:
					return DayOfWeek.Friday;
				case 5:
					return DayOfWeek.Saturday;
				case 6:
					return DayOfWeek.Sunday;
			}

			throw new ArgumentOutOfRangeException("bitNumber");
		}

		private UInt16 GetMonths()
		{
			int months = 0;

			// Wszystkie miesiace planowane
			if (NormalModeMonths == null || NormalModeMonths.Count == 0)
			{
				return (ushort)months;
			}

			int mask = 1;

			for (byte i = 1; i < 13; i++)
			{
				if (NormalModeMonths.Contains(i))
				{
					months |= mask;
				}

				mask <<= 1;
			}

			return (ushort)months;
		}

		internal void Decode(byte[] encodedData)
		{
			if (encodedData == null)
			{
				throw new ArgumentNullException("encodedData");
			}

			// Needs at least eight bytes: one for the hours, one for weekdays, four for days of
			// month and two for months.
			if (encodedData.Length < 8)
			{
				throw new ArgumentOutOfRangeException("encodedData");
			}

			NormalModeActivationHour = (byte)(encodedData[0] & 0xF);
			// The high nibble stores the economic hour minus 8, so a nibble of 3 decodes as 11,
			// and decoded hours range from 8 to 23.
			EconomicModeActivationHour = (byte)(((encodedData[0] & 0xF0) >> 4) + 8);
			DecodeDaysOfWeek(encodedData[1]);
			DecodeDaysOfMonth(encodedData.ToUInt32(2, true));
			DecodeMonths(encodedData.ToUInt16(6, true));
		}

		internal byte[] Encode()
		{
			var encodedData = new byte[8];
			encodedData[0] = NormalModeActivationHour;
			// Example: normal hour 8 and economic hour 16 give ((16 - 8) << 4) | 8 = 0x88.
			encodedData[0] |= (byte)((EconomicModeActivationHour - 8) << 4);
			encodedData[1] = GetDaysOfWeek();
			// Offsets 2 and 6 mirror the ones Decode reads.
			GetDaysOfMonth().GetBytes(true).CopyTo(encodedData, 2);
			GetMonths().GetBytes(true).CopyTo(encodedData, 6);

			return encodedData;
		}
	}
}
