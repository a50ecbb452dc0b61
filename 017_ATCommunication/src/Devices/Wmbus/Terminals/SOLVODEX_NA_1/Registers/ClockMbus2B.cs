/*
 * Holds the read-only date register, number 3, as a nullable DateTime taken from the parameter's
 * decoded DataValue. It uses a 16-bit field with the type G date VIF. The Value setter raises
 * PropertyChanged after each store, and DateAndTime returns Value unchanged, which lets the
 * register act as an IDateTimeProvider. An empty value produces no instant-read parameter and an
 * empty string.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class ClockMbus2B : WmbusRegister<DateTime?>, IDateTimeProvider, INotifyPropertyChanged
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
			get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
		}

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_DATE_TYPE_G; }
		}

		public override byte Number
		{
			get { return 3; }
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

		internal ClockMbus2B()
		{ }

		/// <summary>
		/// Raising PropertyChanged here lets listeners react to each decoded date.
		/// </summary>
		public override DateTime? Value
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
		/// The register has no separate time part, so the provider value is the decoded date
		/// itself.
		/// </summary>
		public DateTime? DateAndTime
		{
			get
			{
				return Value;
			}
		}

		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			// A null date yields an empty array rather than a parameter with no time.
			if (Value.HasValue)
			{
				return new AT.Models.Parameters.ParameterBase[]{
					new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.SystemTime, Value.Value)
				};
			}
			return new AT.Models.Parameters.ParameterBase[0];
		}

		public override DateTime? OnDecode(Parameter parameter)
		{
			// The parameter's DataValue is expected to hold a DateTime or null for this VIF.
			return (DateTime?)parameter.DataValue;
		}

		protected override byte[] OnEncode(DateTime? value)
		{
			// A null value goes straight to Parameter.Encode.
			Parameter.Encode(value);
			return Parameter.Data;
		}

		public override string ToString()
		{
			if (!Value.HasValue)
			{
				return string.Empty;
			}
			// Only the date is shown, matching the date-only type G field.
			return Value.Value.ToString("yyyy-MM-dd");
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
