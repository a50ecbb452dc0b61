using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
	/// <summary>
	/// Represents following registers:
	/// CFGFRAME001
	/// CFGFRAME002
	/// CFGFRAME003
	/// CFGFRAME004
	/// </summary>
	public class CfgRegisters : FrameConfiguration
	{
		/// <summary>
		/// Maps each listed register number to its register so that the register's data length can
		/// be summed.
		/// </summary>
		private readonly RegistersCollection _collection;

		protected override int MaximumAmountOfItems { get { return 16; } }

		/// <summary>
		/// Represents occupied frame lenght.
		/// <seealso>
		///		<cref>AN0148 AT-WMBUS-16-1_Procedura ustawiania csv.doc (Spis zmian)</cref>
		/// </seealso>
		/// </summary>
		internal int OccupiedFrameLength
		{
			get
			{
				// With no value set, the frame counts as empty and its length is 0.
				if (Value == null)
					return 0;
				return GetOccupiedFrameLength(Value);
			}
		}

		public override byte Length { get { return 16; } set { } }

		public override byte Number { get { return 0xB5; } }

		public override bool IsReadOnly { get { return false; } }

		/// <summary>
		/// Represents empty value (Register is occupied with this value).
		/// </summary>
		public override byte NoRegisterValue { get { return 0xFF; } }

		/// <summary>
		/// Initializes new instance of <see cref="CfgRegisters"/> class.
		/// </summary>
		/// <param name="availableValuesProvider">The provider of available values to this register.</param>
		/// <param name="collection">The collection of registers.</param>
		internal CfgRegisters(IValuesProvider<byte> availableValuesProvider, RegistersCollection collection)
			: base(availableValuesProvider)
		{
			if (collection == null)
				throw new ArgumentNullException("collection");
			_collection = collection;
		}

		/// <summary>
		/// Each listed register takes its number byte plus its data length. Slots holding
		/// NoRegisterValue (0xFF) are empty and add nothing. For example, registers of length 5 and
		/// 8 give (1 + 5) + (1 + 8) = 15.
		/// </summary>
		private int GetOccupiedFrameLength(IEnumerable<byte> registersNumbers)
		{
			var length = 0;
			foreach (var registerNumber in registersNumbers)
			{
				if (registerNumber != NoRegisterValue)
				{
					// Unknown numbers are created through the collection rather than skipped, so
					// every listed register adds to the length.
					var register = _collection.GetOrCreateRegister(registerNumber);
					length += (1 + register.Length);
				}
			}
			return length;
		}

		protected override byte[] OnEncode(IList<byte> value)
		{
			return FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
		}

		protected override IList<byte> OnDecode(byte[] data)
		{
			return FrameConfigurationHelper.Decode(data, Length);
		}

		/// <summary>
		/// 0xFF is accepted even though it is not among the available values, because it marks an
		/// unused slot of the 16.
		/// </summary>
		protected override bool IsItemValid(byte registerNumber)
		{
			return AvailableValuesProvider.Values.Contains(registerNumber) || registerNumber == NoRegisterValue;
		}
	}
}
