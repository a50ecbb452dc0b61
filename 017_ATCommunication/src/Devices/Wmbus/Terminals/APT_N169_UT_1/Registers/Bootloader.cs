/*
 * Passes a read-only four-byte manufacturer-specific register through as raw bytes, with no
 * interpretation in either direction.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class Bootloader : WmbusRegister<byte[]>
	{
		internal Bootloader()
		{
		}

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
		}

		public override byte Number { get { return 0x3E; } }

		public override bool IsReadOnly { get { return true; } }

		public override bool CanBeSaved { get { return false; } }

		public override bool CanBeRead { get { return true; } }

		public override bool CanBeReset { get { return false; } }

		public override byte[] OnDecode(Parameter parameter)
		{
			return parameter.Data;
		}

		/// <summary>
		/// The bytes are loaded into the shared Parameter, but the caller's own array is returned
		/// rather than Parameter.Data, unlike the other registers here.
		/// </summary>
		protected override byte[] OnEncode(byte[] value)
		{
			Parameter.Decode(value);
			return value;
		}
	}
}
