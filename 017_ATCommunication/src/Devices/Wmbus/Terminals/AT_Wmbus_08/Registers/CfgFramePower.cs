/*
 * Maps the one-byte register 13 to a frame power level. Decoding recognises three raw byte values
 * and turns any other byte into OutOfRange. Encoding accepts only Low, Normal or High and writes
 * the enum member's own numeric value as the single byte.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class CfgFramePower : Register<Data.FramePowerTypes>
	{
		public Data.FramePowerTypes MaxValue { get { return Data.FramePowerTypes.Normal; } }
		public Data.FramePowerTypes MinValue { get { return Data.FramePowerTypes.Low; } }
		public Data.FramePowerTypes DefaultValue { get { return Data.FramePowerTypes.Low; } }

		public override byte Length { get { return 1; } set { } }
		public override byte Number { get { return 13; } }
		public override bool IsReadOnly { get { return false; } }

		protected override Data.FramePowerTypes OnDecode(byte[] data)
		{
			switch (data[0])
			{
				case 0x08: return Data.FramePowerTypes.Low;
				case 0x28: return Data.FramePowerTypes.Normal;
				case 0x3F: return Data.FramePowerTypes.High;
				// An unrecognised byte does not throw; it yields OutOfRange, so a read still
				// completes.
				default: return Data.FramePowerTypes.OutOfRange;
			}
		}

		protected override byte[] OnEncode(Data.FramePowerTypes value)
		{
			switch (value)
			{
				case Data.FramePowerTypes.Low:
				case Data.FramePowerTypes.Normal:
				case Data.FramePowerTypes.High:
					return new byte[] { (byte)value };
				default:
					// OutOfRange and any other member are rejected, so a value decoded as
					// OutOfRange cannot be written back unchanged.
					throw new System.ArgumentOutOfRangeException("value", string.Format("Can't write value other than: {0}, {1}, {2}", Data.FramePowerTypes.Low, Data.FramePowerTypes.Normal, Data.FramePowerTypes.High));
			}
		}
	}
}
