/*
 * Declares register 22 as a writable 16-bit value with limits 120 to 900 and IsLittleEndian false.
 * The byte conversion is inherited from RegisterUInt16.
 */
using System;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class SynchronousFramesPeriod : RegisterUInt16
	{
		public override UInt16 Value
		{
			get;
			protected set;
		}

		public override UInt16 MinValue
		{
			get { return 120; }
		}

		public override UInt16 MaxValue
		{
			get { return 900; }
		}

		public override bool IsLittleEndian
		{
			get { return false; }
		}
		public override byte Number
		{
			get { return 22; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}
	}
}
