/*
 * Describes the storage interval in months as a read-only signed 8-bit register numbered 0x3A at
 * storage 8. The byte conversion is left to WmbusRegisterSByte. MinValue and MaxValue are both 1,
 * so one month is the only value inside the declared range.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class ProfilePeriod:WmbusRegisterSByte
	{
		#region ** construction

		internal ProfilePeriod()
		{
		}

		#endregion

		#region ** overriden

		internal override ulong Storage
		{
			get
			{
				// Storage 8 is the same storage number ProfileSize uses, and the one MemoryVolume
				// derives from code 0x90.
				return 0x8;
			}
		}



		#endregion

		#region ** inherited properties

		internal override Units Unit
		{
			get
			{
				return Units.TimeMonths;
			}
		}

		internal override ValueTypes ValueType
		{
			get
			{
				return ValueTypes.StorageInterval;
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
				return VIF_CODES.VIF_FD_SORAGE_INTERVAL_MONTHS;
			}
		}

		public override byte Number
		{
			get
			{
				return 0x3A;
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
				return 0x01;
			}
		}

		public override sbyte MaxValue
		{
			get
			{
				return 0x01;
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

	}

}
