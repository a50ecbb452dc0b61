/*
 * Writable 50-byte register 6 with twelve monthly pulse counts, decoded into monthly readings that
 * go back from a logged read date. Byte 0 holds the day and byte 1 the month, and each calendar
 * month has a 4-byte slot at offset 2 + 4 × (month − 1). The year is resolved against the device
 * clock, or against a date given to DecodeManually, which marks the readings as not sure. A read
 * date that fails validation makes Decode fail and raises an alarm in SetAlarmDetails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Communication.Exceptions;
using AT.Communication.Reads;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using Apt.Utils;
using Types = AT.Models.Parameters.Types;
using Units = AT.Models.Parameters.Units;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class VolumeHistory : RegisterClockDependent<ReadData[]>
	{
		/// <summary>
		/// Null until DecodeManually sets it; once set, every later decode uses it instead of the
		/// clock.
		/// </summary>
		private DateTime? _readDateTime;

		/// <summary>
		/// Set by each InternalDecode run and read by Decode and SetAlarmDetails.
		/// </summary>
		protected bool IsReadDateInvalid;

		public override byte Number
		{
			get { return 6; }
		}

		public override byte Length
		{
			get { return 50; }
			set { }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public virtual decimal PulseWeight { get; protected set; }

		public VolumeHistory(decimal pulseWeight, Clock deviceClock) : base(deviceClock)
		{
			PulseWeight = pulseWeight;
			if (pulseWeight <= Decimal.Zero)
				throw new Exception("Wartość impulsowanie musi być większa niż 0");
		}

		protected VolumeHistory (Clock deviceClock, System.ComponentModel.INotifyPropertyChanged other)
			: base (deviceClock, other)
		{

		}

		internal static DateTime GetReadDate(DateTime systemDate, int month, int day)
		{
			// A logged month later than the reference month belongs to the previous year: with a
			// reference in March, month 12 maps to December of the year before.
			var year = systemDate.Month < month ? systemDate.Year - 1 : systemDate.Year;
			DateTime readDate;

			// Day 255 marks the last day of the month.
			if (day == 255)
			{
				var lastDay = DateTime.DaysInMonth(year, month);
				readDate = new DateTime(year, month, lastDay);
			}
			else
			{
				var lastDay = DateTime.DaysInMonth(year, month);

				// A day past the month's end, such as 30 for February, throws; day 0 or a month
				// outside 1 to 12 makes the DateTime calls throw instead.
				if (lastDay < day) throw new Exception(String.Format("Last log date is invalid: month: {0} day: {1}", month, day));

				readDate = new DateTime(year, month, day);
			}
			// Moves the result to the last second of the read day.
			readDate = readDate.AddDays(1).AddSeconds(-1);
			return readDate;
		}

		internal void DecodeManually (DateTime readDateTime)
		{
			_readDateTime = readDateTime;
			// Decodes the stored Data again so the readings pick up the given date.
			Decode (Data);
		}

		protected override ReadData[] OnDecode(byte[] data)
		{
			// Without a date from DecodeManually, the device clock is used and the reading is
			// marked as sure. The clock date is not stored, so each later decode reads the clock again.
			var isSureReading = false;
			var readDateTime = _readDateTime;
			if (!readDateTime.HasValue)
			{
				readDateTime = ClockValue;
				isSureReading = true;
			}

			return InternalDecode(data, readDateTime.Value, isSureReading);
		}

		public override bool Decode(byte[] data)
		{
			// The base result is overridden when the last InternalDecode left IsReadDateInvalid
			// set, and Error then carries IncorrectReadDate.
			var result = base.Decode(data);
			if (IsReadDateInvalid)
			{
				Error = new AtException(AtErrorCodes.IncorrectReadDate);
				return false;
			}
			return result;
		}

		protected virtual ReadData[] InternalDecode(byte[] data, DateTime dateTime, bool isSureReading)
		{
			var day = data[0];
			var month = data[1];
			var readDate = GetReadDate(dateTime, month, day);
			var nextMonth = DateTimeExtension.AddMonths(readDate, 1);

			IsReadDateInvalid = !LoggedReadDateValidator.IsValid(dateTime, readDate, nextMonth);

			var volumeType = Types.PulseCount;
			var readDatas = new ReadData[12];
			// monthIndex 0 is the read month and 11 is eleven months earlier. Each one reads the
			// slot of its calendar month, so with a read month of 3, index 3 reaches December at
			// offset 46.
			for (int monthIndex = 0; monthIndex < 12; monthIndex++)
			{
				var date = DateTimeExtension.AddMonths(readDate, -monthIndex);
				var index = date.Month - 1;
				var pulseCount = BitConverterExtension.ToInt32(data, 2 + index*4, true);
				var volume = (pulseCount*PulseWeight).Round(3);
				var parameters = new List<ParameterBase> 
								 { 
									 new Numeric(volumeType, pulseCount, format: "1.1"), 
									 new Numeric(Types.Volume, volume, unit: Units.M3, format: "1.1") 
								 };
				readDatas[monthIndex] = new ReadData(date, ReadTypes.Monthly, parameters, isSureReading);
			}

			return readDatas;
		}

		protected override byte[] OnEncode(ReadData[] value)
		{
			var data = new byte[50];

			if (value != null && value.Length > 0)
			{
				var sortedValue = value.ToArray();
				// The comparer sorts newest first, so sortedValue[0] is the latest reading and
				// supplies the month byte.
				Array.Sort(sortedValue, new ReadDataComparer());

				var calculatedReadDate = sortedValue[0].ReadDate;
				var sameReadDate = true;
				var commonDay = calculatedReadDate.Day;

				foreach (var readData in sortedValue)
				{
					// Entries that share a calendar month write the same slot, and the one later
					// in sorted order, the older one, is written last.
					var index = (readData.ReadDate.Month - 1)*4 + 2;
					var parameter = readData.Parameters.FirstOrDefault(p => p.Type == Types.PulseCount) as Numeric;

					if (parameter == null)
						throw new Exception(String.Format("cant't find parameter {0}", Types.PulseCount));

					BitConverterExtension.GetBytes((int) parameter.Value, 4, true, data, index);

					if (readData.ReadDate.CompareTo(calculatedReadDate) > 0)
						calculatedReadDate = readData.ReadDate;

					if (commonDay != readData.ReadDate.Day)
						sameReadDate = false;
				}

				// Differing days fall back to 255, the last-day marker that GetReadDate accepts.
				if (sameReadDate)
					data[0] = (byte) commonDay;
				else
					data[0] = 255;

				data[1] = (byte) (calculatedReadDate.Month);
			}
			else
			{
				// With no readings every count stays zero and the date bytes become day 1, month
				// 1.
				data[0] = 1;
				data[1] = 1;
			}

			return data;
		}

		internal override bool HasAlarmDetails
		{
			get { return true; }
		}

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// Only raises the alarm; a valid date leaves the collection untouched.
			if (IsReadDateInvalid)
			{
				var item = collection.GetOrCreateAlarm(AT.Models.Events.Types.ParameterRepairedWithDateAfterReading);
				item.Occurred = true;
				item.IsCurrent = true;
			}
		}

		protected class ReadDataComparer : IComparer<ReadData>
		{
			public int Compare(ReadData x, ReadData y)
			{
				return -x.ReadDate.CompareTo(y.ReadDate);
			}
		}
	}
}
