/*
 * Reads the 2-byte read-only register 7 as a list of EventCodes flags taken from the first byte
 * alone. The second byte is not decoded, and encoding always throws NotSupportedException.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class DeviceStatus : Register<ICollection<EventCodes>>
	{
		public override byte Length
		{
			get { return 2; }
			set { }
		}
		public override byte Number
		{
			get { return 7; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		protected override ICollection<EventCodes> OnDecode(byte[] data)
		{
			return EnumExtensionT<EventCodes>.GetValues(data[0]).ToList();
		}

		protected override byte[] OnEncode(ICollection<EventCodes> value)
		{
			throw new NotSupportedException();
		}
	}
}
