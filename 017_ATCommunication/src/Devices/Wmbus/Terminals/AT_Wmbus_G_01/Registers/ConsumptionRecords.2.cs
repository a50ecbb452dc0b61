/*
 * Decodes the 24-byte register 14 into six 32-bit counters, read at offsets 0, 4, 8, 12, 16 and 20
 * in the order of the constructor's arguments, with no range checks.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class ConsumptionRecords : Register<Data.ConsumptionRecords>
	{
		public override byte Length
		{
			get { return 24; }
			set { }
		}

		public override byte Number
		{
			get { return 14; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override Data.ConsumptionRecords OnDecode(byte[] data)
		{
			return new Data.ConsumptionRecords(
				workWithoutError: data.ToUInt32(0, false),
				testWorkWitoutError: data.ToUInt32(4, false),
				errMaxFlow: data.ToUInt32(8, false),
				underNullPoint: data.ToUInt32(12, false),
				consWithError: data.ToUInt32(16, false),
				errTestMode: data.ToUInt32(20, false)
			);
		}

		protected override byte[] OnEncode(Data.ConsumptionRecords value)
		{
			// Encoding always throws NotSupportedException, so this class only reads the register.
			throw new NotSupportedException();
		}
	}
}
