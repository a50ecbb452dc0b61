/*
 * Reports a received signal level in dBm as a read-only signed 8-bit register numbered 0x28. The
 * byte conversion is left to WmbusRegisterSByte. Its own ValidateOnEncode rejects any value
 * outside MinValue..MaxValue, and RfLevelNoise inherits that check.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class RfLevel:WmbusRegisterSByte
	{
		#region ** construction

		internal RfLevel()
		{
		}

		#endregion

		#region ** inherited properties

		internal override Units Unit
		{
			get
			{
				return Units.RfLevelDbm;
			}
		}

		internal override ValueTypes ValueType
		{
			get
			{
				return ValueTypes.RfLevel;
			}
		}

		internal override DataFieldTypes Type
		{
			get
			{
				return DataFieldTypes.DIF_8_BIT_INTEGER;
			}
		}

		internal override VIF_CODES VifCode
		{
			get
			{
				return VIF_CODES.VIF_FD_RF_LEVEL_DBM;
			}
		}

		public override byte Number
		{
			get
			{
				return 0x28;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override sbyte MinValue
		{
			get
			{
				// The minimum is -127 rather than -128, so the lowest sbyte value fails
				// validation.
				return -127;
			}
		}

		public override sbyte MaxValue
		{
			get
			{
				return 127;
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

		#endregion

		protected override void ValidateOnEncode(sbyte value)
		{
			// The check uses the virtual MinValue and MaxValue, so a subclass that overrides them
			// changes the accepted range.
			ValidationUtils.ThrowIfIsOutOfRange(MinValue,MaxValue,value);
		}
	}

}
