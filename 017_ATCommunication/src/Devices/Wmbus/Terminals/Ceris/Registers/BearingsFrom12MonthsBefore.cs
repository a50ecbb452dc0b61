/*
 * Read-only register 22 holding a little-endian 32-bit unsigned value; encoding sets IsRead to
 * true and then delegates to the base RegisterUInt32 encoder.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
	public class BearingsFrom12MonthsBefore : RegisterUInt32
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
			get { return 22; }
		}

		protected override byte[] OnEncode(uint value)
		{
			IsRead = true;
			return base.OnEncode(value);
		}
	}
}
