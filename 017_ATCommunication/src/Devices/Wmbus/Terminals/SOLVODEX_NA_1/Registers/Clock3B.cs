/*
 * Decodes the read-only three-byte clock register, number 1, into an RtcClock3B. The clock is
 * built from the raw bytes together with the current DateAndTime of the DateTimeProvider passed at
 * construction. That provider is stored as the register's first notifier, and its registers are
 * reported through IsDependentOnAny, so reading any one of them supplies the reference time. When
 * the provider has no time, Decode still returns the base result but records an Error naming those
 * registers.
 */
using System;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class Clock3B : WmbusRegisterDependent<RtcClock3B>
	{
		/// <summary>
		/// The constructor passes the provider to the base, which makes it notifier 0. This cast
		/// relies on that order.
		/// </summary>
		DateTimeProvider DateTimeProvider { get { return (DateTimeProvider)Notifiers[0]; } }

		/// <summary>
		/// Any one of these registers is enough to give the provider a date and time.
		/// </summary>
		public override IRegister[] IsDependentOnAny
		{
			get
			{
				return DateTimeProvider.Registers;
			}
		}

		internal Clock3B(DateTimeProvider dateTimeProvider)
			: base(dateTimeProvider)
		{
		}

		internal override VIF_CODES VifCode
		{
			get
			{
				return VIF_CODES.VIF_MANUFACTURER_SPECIFIC;
			}
		}

		internal override DataFieldTypes Type
		{
			get
			{
				return DataFieldTypes.DIF_24_BIT_INTEGER;
			}
		}

		public override byte Number
		{
			get
			{
				return 1;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override bool CanBeSaved
		{
			get
			{
				return false;
			}
		}

		public override bool CanBeRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanBeReset
		{
			get
			{
				return false;
			}
		}

		internal override bool HasInstantReadParameters
		{
			get { return true; }
		}

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			// Without a decoded value or date, no instant-read parameter is produced.
			if (Value == null || Value.Date == null)
			{
				return new AT.Models.Parameters.ParameterBase[0];
			}
			return new AT.Models.Parameters.ParameterBase[] { new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.SystemTime, Value.Date.Value) };
		}

		public override bool Decode(Parameter parameter)
		{
			// The base decode runs first. A missing reference time only sets Error afterwards and
			// does not change the returned success.
			bool success = base.Decode(parameter);
			if (DateTimeProvider.DateAndTime == null)
			{
				// The message lists the numbers of the provider's registers, so the user can see
				// which registers to read first.
				Error = new Exception(string.Format("Value from any of registers is needed {0}", ArrayExtension.ToString(DateTimeProvider.Registers.Select(r => r.Number).ToArray())));
			}
			return success;
		}

		public override RtcClock3B OnDecode(Parameter parameter)
		{
			byte[] buffer = parameter.Data;
			return new RtcClock3B(DateTimeProvider.DateAndTime, 0, buffer);
		}

		protected override byte[] OnEncode(RtcClock3B value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			// The clock's encoded bytes are resized to four and read as an Int32, because
			// Parameter.Encode takes an integer for this 24-bit field.
			int toEncode = BitConverterExtension.ToInt32(value.Encode().Resize(4), 0, true);
			Parameter.Encode(toEncode);
			return Parameter.Data;
		}

		public override string ToString()
		{
			if (Value == null || Value.Date == null)
			{
				return string.Empty;
			}
			return Value.Date.Value.ToString("yyyy-MM-dd HH:mm");
		}
	}
}
