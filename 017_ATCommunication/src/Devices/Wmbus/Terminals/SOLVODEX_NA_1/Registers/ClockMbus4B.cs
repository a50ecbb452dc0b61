/*
 * Reuses the ClockMbus2B logic for register 4. It switches to a 32-bit field with the type F
 * date-and-time VIF, so the decoded value carries a time as well as a date. The Value override
 * raises PropertyChanged, and ToString adds hours and minutes to the date.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class ClockMbus4B : ClockMbus2B
	{
		/// <summary>
		/// The wider field and the F/J/I VIF make DataValue carry both a date and a time.
		/// </summary>
		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
		}

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I; }
		}

		public override byte Number
		{
			get { return 4; }
		}

		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			if (Value.HasValue)
			{
				return new AT.Models.Parameters.ParameterBase[]{
					new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.SystemTime, Value.Value)
				};
			}
			return new AT.Models.Parameters.ParameterBase[0];
		}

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

		internal ClockMbus4B() {}

		public override string ToString()
		{
			if (!Value.HasValue)
			{
				return string.Empty;
			}
			// The time is shown as well, since this field holds hours and minutes.
			return Value.Value.ToString("yyyy-MM-dd HH:mm");
		}

	}
}
