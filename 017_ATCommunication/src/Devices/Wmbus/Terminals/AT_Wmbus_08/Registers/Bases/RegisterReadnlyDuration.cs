/*
 * Read-only 4-byte duration register counting in quarter seconds and rounded up to whole seconds
 * on decode, so 10 gives 2.5 and then 3 seconds; encoding always throws NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases
{
	 public abstract class RegisterReadnlyDuration : Register<TimeSpan>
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
			return TimeSpan.FromSeconds((double)(BitConverterExtension.ToUInt32(data,0)/4.0m).Ceiling(0));
		}

		protected override byte[] OnEncode(TimeSpan value)
		{
			throw new NotSupportedException();
		}
	}
}
