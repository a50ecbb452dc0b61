/*
 * Read-only register 23 with a fixed length of 11 × 3 = 33 bytes. Decoding returns the current
 * Value and encoding returns the current Data, with no byte conversion here.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
	public class BearingsHistory11Months : Register<UInt32[]>
	{
		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override byte Length
		{
			get { return (11*3); }
			set
			{
				// read only - ignored
			}
		}

		public override byte Number
		{
			get { return 23; }
		}

		protected override UInt32[] OnDecode(byte[] data)
		{
			return Value;
		}

		protected override byte[] OnEncode(UInt32[] value)
		{
			return Data;
		}
	}
}
