/*
 * Read-only 4-byte duration register counting in 2-second steps: decoding multiplies the unsigned
 * value by 2, so 30 gives 60 seconds, while encoding always throws NotSupportedException and the
 * Length setter ignores writes.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases
{
	public abstract class RegisterReadOnlyDurationPlus : Register<TimeSpan>
	{
		public override byte Length
		{
			get { return 4; }
			set { }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		protected override TimeSpan OnDecode(byte[] data)
		{
			return TimeSpan.FromSeconds(BitConverterExtension.ToUInt32(data, 0)*2);
		}

		protected override byte[] OnEncode(TimeSpan value)
		{
			throw new NotSupportedException();
		}
	}
}
