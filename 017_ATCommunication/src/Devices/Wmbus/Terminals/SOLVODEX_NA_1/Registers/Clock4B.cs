/*
 * Decodes the read-only four-byte real-time clock register, number 2, into an RtcClock4B, and
 * exposes its date and time through IDateTimeProvider. The Value setter raises PropertyChanged for
 * "Value" after each store, so subscribers see each newly decoded clock. DateAndTime returns null
 * until a value with a clock is present. GetParameters turns the clock into a single SystemTime
 * parameter for instant reads.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class Clock4B : WmbusRegister<RtcClock4B>, IDateTimeProvider, INotifyPropertyChanged
	{
		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
		}

		public override byte Number
		{
			get { return 2; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override bool CanBeSaved
		{
			get { return false; }
		}

		public override bool CanBeRead
		{
			get { return true; }
		}

		public override bool CanBeReset
		{
			get { return false; }
		}

		internal Clock4B()
		{
		}

		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			return new AT.Models.Parameters.ParameterBase[]{
					new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.SystemTime, Value.Clock.DateAndTime)
				};
		}

		
		/// <summary>
		/// The override exists only so each assignment also raises PropertyChanged after the base
		/// stores the value.
		/// </summary>
		public override RtcClock4B Value
		{
			get
			{
				return base.Value;
			}
			protected set
			{
				base.Value = value;
				OnPropertyChanged("Value");
			}
		}

		public override RtcClock4B OnDecode(Parameter parameter)
		{
			return new RtcClock4B(parameter.Data);
		}

		protected override byte[] OnEncode(RtcClock4B value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			// The encoded clock bytes are resized to four and read as an Int32, because
			// Parameter.Encode takes an integer for this 32-bit field.
			int toEncode = BitConverterExtension.ToInt32(value.Encode().Resize(4), 0, true);
			Parameter.Encode(toEncode);
			return Parameter.Data;
		}

		public override string ToString()
		{
			if (Value == null || Value.Clock == null)
			{
				return string.Empty;
			}
			// The output is the date, the day of the week and the time, for example "2020-01-31
			// Friday 14:05".
			return string.Format("{0} {1} {2}", Value.Clock.DateAndTime.ToString("yyyy-MM-dd"), Value.Clock.DayOfWeek, Value.Clock.DateAndTime.ToString("HH:mm"));
		}

		/// <summary>
		/// Returns null when nothing has been decoded yet, so dependent registers can tell that no
		/// reference time is available.
		/// </summary>
		public DateTime? DateAndTime
		{
			get
			{
				if (Value != null && Value.Clock != null)
				{
					return Value.Clock.DateAndTime;
				}
				return null;
			}
		}

		#region INotifyPropertyChanged implementation
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The handler is copied first, so an unsubscribe between the null check and the call
			// cannot leave a null delegate to invoke.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged implementation


	}
}
