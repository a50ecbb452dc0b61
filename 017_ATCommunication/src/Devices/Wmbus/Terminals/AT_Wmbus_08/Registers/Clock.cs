/*
 * Reads and writes the device clock in the seven-byte register 0, converting between raw bytes and
 * a Clock model that holds a DateTime and a weekday. Bytes run upward from seconds: second,
 * minute, hour, weekday, day, month, and year as an offset from 2000. Every assignment to Value
 * raises PropertyChanged for "Value". DateAndTime gives the decoded time, or null until a value
 * exists.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Clock
		: Register<Models.Clock>, Models.IDateTimeProvider, System.ComponentModel.INotifyPropertyChanged
    {
		public override byte Number { get { return 0x00; } }
		public override byte Length { get { return 7; } set { } }
		public override bool IsReadOnly { get { return false; } }

		protected override Models.Clock OnDecode(byte[] data)
		{
			// Invalid bytes throw: the DateTime constructor rejects an impossible date such as day
			// 0 or month 13, and GetDayOfWeek rejects a weekday byte outside 1 to 7.
			return new Models.Clock()
			{
				DateAndTime = new DateTime(2000 + data[6], data[5], data[4], data[2], data[1], data[0]),
				DayOfWeek = GetDayOfWeek(data[3])
			};
		}

		public override Models.Clock Value
		{
			get { return base.Value; }
			protected set
			{
				base.Value = value;
				this.OnPropertyChanged("Value");
			}
		}

		public DateTime? DateAndTime => Value != null ? (DateTime?)Value.DateAndTime : null;

		protected override byte[] OnEncode(Models.Clock value)
		{
			var d = value.DateAndTime;

			// The year byte holds only years 2000 to 2255; decoding adds 2000 back, so a year byte
			// of n reads as year 2000 + n.
			return new byte[]
			{
				(byte)d.Second,
				(byte)d.Minute,
				(byte)d.Hour,
				GetByte(value.DayOfWeek),
				(byte)d.Day,
				(byte)d.Month,
				(byte)(d.Year - 2000)
			};
		}

		/// <summary>
		/// The device numbers weekdays from Sunday = 1 to Saturday = 7, and GetDayOfWeek below is
		/// the exact inverse.
		/// </summary>
		private byte GetByte(DayOfWeek value)
		{
			switch (value)
			{
				case DayOfWeek.Sunday: return 0x01;
				case DayOfWeek.Monday: return 0x02;
				case DayOfWeek.Tuesday: return 0x03;
				case DayOfWeek.Wednesday: return 0x04;
				case DayOfWeek.Thursday: return 0x05;
				case DayOfWeek.Friday: return 0x06;
				case DayOfWeek.Saturday: return 0x07;
				default: throw new ArgumentOutOfRangeException("value");
			}
		}

		private DayOfWeek GetDayOfWeek(byte value)
		{
			switch (value)
			{
				case 0x01: return DayOfWeek.Sunday;
				case 0x02: return DayOfWeek.Monday;
				case 0x03: return DayOfWeek.Tuesday;
				case 0x04: return DayOfWeek.Wednesday;
				case 0x05: return DayOfWeek.Thursday;
				case 0x06: return DayOfWeek.Friday;
				case 0x07: return DayOfWeek.Saturday;
				default: throw new ArgumentOutOfRangeException("value");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		internal override bool HasInstantReadParameters => true;

		/// <summary>
		/// Value must already be set, because its DateAndTime is read directly.
		/// </summary>
		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			return new AT.Models.Parameters.ParameterBase[] {
				new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.DeviceDateTime, Value.DateAndTime)
			};
		}
    }
}
