/*
 * Packs a day of the month and a profile hour into one manufacturer-specific byte in register
 * 0x38. The low seven bits hold the day and the top bit holds the hour. ValidateOnEncode limits
 * the day to MinDay..MaxDay (1..28) and the hour to ProfileHour._00_00.._23_59. OnEncode combines
 * the two fields into the byte, and OnDecode splits the byte back apart with the same masks.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class ProfileDay: WmbusRegister<Data.ProfileDay>
	{
		#region ** construction

		internal ProfileDay()
		{
		}

		#endregion

		public byte MaxDay
		{
			get
			{
				return 28;
			}
		}
				public byte MinDay
		{
			get
			{
				return 1;
			}
		}

		#region ** inherited properties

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
				return DataFieldTypes.DIF_8_BIT_INTEGER;
			}
		}

		public override byte Number
		{
			get
			{
				return 0x38;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override bool CanBeSaved
		{
			get
			{
				return true;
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

		#endregion

		#region ** inherited methods

		protected override void ValidateOnEncode(Data.ProfileDay value)
		{
			ValidationUtils.ThrowIfIsOutOfRange(MinDay,MaxDay,value.Day);
			ValidationUtils.ThrowIfIsOutOfRange(ProfileHour._00_00,ProfileHour._23_59,value.Hour);
		}

		public override Data.ProfileDay OnDecode(Parameter parameter)
		{
			byte val=parameter.Data[0];
			return new Data.ProfileDay
				{
					Day=(byte)(val&0x7F),
					Hour=(ProfileHour)(byte)(val>>7)
				};
		}

		protected override byte[] OnEncode(Data.ProfileDay value)
		{
			byte[] data=
				{
					(byte)((value.Day) | ((byte)value.Hour<<7))
				};
			// Parameter.Decode stores the packed byte in the parameter so that Parameter.Data
			// returns it.
			Parameter.Decode(data);
			return Parameter.Data;
		}
		#endregion
	}

}
