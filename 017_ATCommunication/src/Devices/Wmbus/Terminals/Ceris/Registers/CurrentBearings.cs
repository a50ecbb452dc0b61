/*
 * Read-only register 20 holding a little-endian signed 32-bit value; encoding sets IsRead and then
 * uses the base RegisterInt32 encoder.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
	public class CurrentBearings : RegisterInt32
	{
		public override bool IsLittleEndian
		{
			get { return true; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override byte Number
		{
			get { return 20; }
		}

		protected override byte[] OnEncode(int value)
		{
			IsRead = true;

			return base.OnEncode(value);
		}
	}
}
