/*
 * Turns a two-byte ADC sample passed to DecodeRecivedData into Temperature, using the supply
 * voltage given to the constructor; the command itself carries no payload.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Programmer
{
	public class ProgrammerAdcGetTemperatureCommand : CommandDataBase
	{
		#region Public properties
		public Double Vcc { get; private set; }
		public Double? Temperature { get; private set; }
		#endregion

		#region Public overriden properties
		public override CommandTypes Type
		{
			get { return CommandTypes.ProgrammerAdcGetTemperature; }
		}
		#endregion

		public ProgrammerAdcGetTemperatureCommand(Double vcc)
			: base()
		{
			Vcc = vcc;
		}

		#region Nolje metode
		protected override void DecodeCommandData(byte[] commandData)
		{
			//nothing to do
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

			// The reversal edits the caller's array, so that on a little-endian host the first
			// byte is the high byte; the sample is then scaled by Vcc / 4096, divided by 1.62 and
			// reduced by 273.15.
			Array.Reverse(data);
			var temperature = BitConverter.ToUInt16(data, 0);
			Temperature = temperature * Vcc / 4096.0 / 1.62 - 273.15;
		}
		#endregion
	}
}
