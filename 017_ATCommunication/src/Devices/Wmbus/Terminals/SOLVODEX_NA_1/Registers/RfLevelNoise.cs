/*
 * Reuses RfLevel's signal-level handling for register 0x29 and marks its record with the
 * ValueDuringErrState function field, which sets it apart from RfLevel's record. Its other
 * overrides return the same values RfLevel already does.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class RfLevelNoise:RfLevel
	{
		#region ** construction

		internal RfLevelNoise()
		{
		}
		#endregion

		#region ** overridden properties

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		internal override FunctionFields FunctionField
		{
			get
			{
				return FunctionFields.ValueDuringErrState;
			}
		}
		
		public override byte Number
		{
			get
			{
				return 0x29;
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

		/// <summary>
		/// The range -127..127 matches RfLevel's, so the inherited ValidateOnEncode behaves the
		/// same here.
		/// </summary>
		public override sbyte MinValue
		{
			get
			{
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

		#endregion
	}

}
