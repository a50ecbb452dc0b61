/*
 * Writable 15-byte register 17 holding a list of bytes. Both directions go through
 * FrameConfigurationHelper with the register length, and encoding also passes NoRegisterValue.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Models; 
using AT.Communication.Registers; 
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	 public class WmbusFrameConfiguration : Register<IList<byte>>
	{
		public override byte Length
		{
			get { return 15; }
			set { }
		}

		public override byte Number
		{
			get { return 17; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Fixed at 0xFF and passed only to the encoder.
		/// </summary>
		public byte NoRegisterValue
		{
			get { return 0xFF; }
		}

		protected override byte[] OnEncode(IList<byte> value)
		{
			return FrameConfigurationHelper.Encode(value, Length, NoRegisterValue);
		}

		protected override IList<byte> OnDecode(byte[] data)
		{
			return FrameConfigurationHelper.Decode(data, Length);
		}
	}
}
