/*
 * Sends no payload of its own. DecodeRecivedData takes a two-byte ADC sample, scales it to volts
 * with the supply voltage given to the constructor, and derives Curent from that voltage.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
	/// <summary>
	/// Module returns measured cap voltage, current is derived from the voltage
	/// </summary>
	public class ProgrammerAdcGetCapVoltageCommand : CommandDataBase
	{
		#region Public properties
		public Double Vcc { get; private set; }
		public Double? Voltage { get; private set; }
		public Double? Curent { get; private set; }
		#endregion

		#region Public overriden properties
		public override CommandTypes Type
		{
			get { return CommandTypes.ProgrammerAdcGetCapVoltage; }
		}
		#endregion

		public ProgrammerAdcGetCapVoltageCommand(Double vcc)
			: base()
		{
			Vcc = vcc;
		}

		#region Nolje metode
		protected override void DecodeCommandData(byte[] commandData)
		{
			//nothing to do in Pc version
		}

		protected override byte[] EncodeCommandData()
		{
			return new byte[0];
		}

		public override void DecodeRecivedData(byte[] data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			if (data.Length != 2)
			{
				throw new ArgumentOutOfRangeException("data");
			}

			// Reversing in place changes the caller's array; on a little-endian host the first
			// received byte becomes the high byte. Example: {0x08, 0x00} gives 2048, so Vcc 3.3
			// yields 1.65 and Curent 1.65 * 5 / 33 = 0.25.
			Array.Reverse(data);
			var byteVoltage = BitConverter.ToUInt16(data, 0);
			Voltage = byteVoltage * Vcc / 4096.0;

			Curent = ((Voltage * 5) / 33);
		}
		#endregion
	}
}
