/*
 * Decodes the date stored with one historic memory slot: the register code picks the storage
 * number, and the value arrives as a Type F date-time that may be null. MemoryVolumeRegister links
 * the matching volume register and is assigned from outside.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	/// <summary>
	/// Date of the stored volume at one storage number (0x80 + n is storage 8 + n), paired with MemoryVolume 0x90 + n.
	/// </summary>
	public class MemoryDate : WmbusRegister<DateTime?>
	{
		private readonly byte _registerCode;

		internal MemoryDate(byte registerCode)
		{
			_registerCode = registerCode;
		}

		internal MemoryVolume MemoryVolumeRegister { get; set; }

		public override byte Number => _registerCode;
		public override bool IsReadOnly => true;
		public override bool IsLoggedReadRegister => true;
		public override bool CanBeSaved => false;
		public override bool CanBeRead => true;
		public override bool CanBeReset => false;
		internal override ValueTypes ValueType => ValueTypes.Datetime;
		internal override DataFieldTypes Type => DataFieldTypes.DIF_32_BIT_INTEGER;
		internal override VIF_CODES VifCode => VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I;
		/// <summary>
		/// Maps register codes onto storage numbers from 8 up: register 0x83 gives 8 + 3 = storage
		/// 11.
		/// </summary>
		internal override ulong Storage => (ulong)(8 + (_registerCode - 0x80));

		public override DateTime? OnDecode(Parameter parameter)
		{
			// DataValue is expected to be a TypeF, and its nullable Value is returned directly.
			return ((TypeF)parameter.DataValue).Value;
		}

		protected override byte[] OnEncode(DateTime? value)
		{
			// Encoding goes through the register's Parameter, which is updated in place before its
			// bytes are returned.
			Parameter.Encode(value);
			return Parameter.Data;
		}
	}
}
