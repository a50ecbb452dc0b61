/*
 * Writable clock register number 5 holding a SystemClock decoded from a 48-bit time-and-date
 * field, and one that can be saved back to the device. Decoding copies the value and day of week
 * out of the parameter's TypeI data. Encoding sends either the current local time of this machine
 * or the stored date, chosen by SaveSystemTime. Every Value assignment raises PropertyChanged, and
 * DateAndTime serves the clock to IDateTimeProvider users.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class ClockMbus6B : WmbusRegister<SystemClock>, IDateTimeProvider, INotifyPropertyChanged
	{
		internal override Units Unit
		{
			get { return Units.NoUnit; }
		}

		internal override ValueTypes ValueType
		{
			get { return ValueTypes.Datetime; }
		}
		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_48_BIT_INTEGER; }
		}

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I; }
		}

		public override byte Number
		{
			get { return 5; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		internal override VifeCombinableTypes? VifeCombinableType
		{
			get
			{
				// No VIFE member "Compact" is declared; the clock goes without a VIFE, as the
				// other clock registers of this terminal do.
				return null;
			}
		}



		public override bool CanBeSaved
		{
			get { return true; }
		}

		public override bool CanBeRead
		{
			get { return true; }
		}

		public override bool CanBeReset
		{
			get { return false; }
		}

		internal ClockMbus6B()
		{ }

		public override SystemClock Value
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

		/// <summary>
		/// Null until a value has been decoded or set; otherwise the clock's own DateAndTime, which
		/// may itself be null.
		/// </summary>
		public DateTime? DateAndTime
		{
			get
			{
				if (Value != null)
				{
					return Value.DateAndTime;
				}
				return null;
			}
		}

		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			// No parameters are returned while the clock carries no date and time.
			if (Value.DateAndTime.HasValue)
			{
				return new AT.Models.Parameters.ParameterBase[]{
					new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.SystemTime, Value.DateAndTime.Value)
				};
			}
			return new AT.Models.Parameters.ParameterBase[0];
		}

		public override SystemClock OnDecode(Parameter parameter)
		{
			TypeI data = (TypeI)parameter.DataValue;
			// Only the date-time and day of week are copied from TypeI; SaveSystemTime is not set
			// here.
			return new SystemClock() { DateAndTime = data.Value, DayOfWeek = data.DayOfWeek };
		}

		protected override byte[] OnEncode(SystemClock value)
		{
			// DateTime.Now is taken at encode time, so with SaveSystemTime true the device
			// receives this machine's local clock; otherwise the stored DateAndTime, possibly
			// null, is written.
			DateTime? toEncode = value.SaveSystemTime ? DateTime.Now : value.DateAndTime;
			Parameter.Encode(toEncode);
			return Parameter.Data;
		}

		#region INotifyPropertyChanged implementation
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion INotifyPropertyChanged implementation
	}
}
