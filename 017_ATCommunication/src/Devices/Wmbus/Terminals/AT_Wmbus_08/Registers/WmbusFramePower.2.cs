/*
 * Writable one-byte register 15 that maps frame power levels to fixed byte codes.
 */
using System;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	 public class WmbusFramePower : Register<FramePowerTypes>
	{
		public FramePowerTypes MaxValue
		{
			get { return FramePowerTypes.Normal; }
		}

		public FramePowerTypes MinValue
		{
			get { return FramePowerTypes.Low; }
		}

		public FramePowerTypes DefaultValue
		{
			get { return FramePowerTypes.Low; }
		}

		public override byte Length
		{
			get { return 1; }
			set { }
		}

		public override byte Number
		{
			get { return 15; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		protected override FramePowerTypes OnDecode(byte[] data)
		{
			switch (data[0])
			{
				case 0x08:
					return FramePowerTypes.Low;
				case 0x28:
					return FramePowerTypes.Normal;
				case 0x3F:
					return FramePowerTypes.High;
				default:
					// Any other byte decodes as OutOfRange rather than throwing.
					return FramePowerTypes.OutOfRange;
			}
		}

		protected override byte[] OnEncode(FramePowerTypes value)
		{
			switch (value)
			{
				case FramePowerTypes.Low: 
				case FramePowerTypes.Normal:
				case FramePowerTypes.High: 
					// Writes the enum's numeric value, so a write reads back as the same level
					// only when Low, Normal and High carry the numbers 0x08, 0x28 and 0x3F.
					return new[] { (byte)value };
				default:
					// OutOfRange and any other value cannot be written.
					throw new ArgumentOutOfRangeException("value", String.Format("Can't write value other than: {0}, {1}, {2}", FramePowerTypes.Low, FramePowerTypes.Normal, FramePowerTypes.High));
			}
		}
	}
}
