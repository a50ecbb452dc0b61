/*
 * Read-only register 25 with a nullable DateTime value and a settable Length. Decoding hands back
 * the current Value, and encoding sets IsRead before returning the current Data bytes unchanged.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
	public class HeatSinkAlarmDate : Register<DateTime?>
	{
		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override byte Number
		{
			get { return 25; }
		}

		public override byte Length { get; set; }

		protected override DateTime? OnDecode(byte[] data)
		{
			return Value;
		}

		protected override byte[] OnEncode(DateTime? value)
		{
			IsRead = true;

			return Data;
		}
	}
}
