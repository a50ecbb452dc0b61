/*
 * Converts the 14-byte register 0 to and from Data.DefaultSettings. The fields are a 32-bit
 * manufacturer number, a byte holding the weight flag and production year, a manufacturer
 * character, a 6-byte type text, the nozzle spacing, and Qmax in half units. The two GetWeight
 * overloads map between the decimal weight and bit 7 of byte 4.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
	public class FacotryDefaults : Register<Data.DefaultSettings>
	{
		public override byte Length
		{
			get { return 14; }
			set { }
		}

		public override byte Number
		{
			get { return 0; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		private bool GetWeight(decimal weight)
		{
			// Only exactly 0.1 sets the flag; every other weight encodes as 0.01.
			return weight == 0.1M;
		}

		private decimal GetWeight(byte val)
		{
			if ((val & 0x80) > 0)
			{
				return 0.1M;
			}
			else
			{
				return 0.01M;
			}
		}

		protected override Data.DefaultSettings OnDecode(byte[] data)
		{
			if (data.Length < 14)
			{
				throw new Exception("Invalid array length");
			}

			return new Data.DefaultSettings
			{
				ManufacturerNumber = data.ToUInt32(0, true),
				Weight = GetWeight(data[4]),
				ProductionYear = (byte)(data[4] & 0x7f),
				Manufacturer = (char)data[5],
				Type = Encoding.UTF8.GetString(data, 6, 6).Trim(),
				NozzleSpacing = data[12],
				Qmax = (decimal)(data[13] / 2M)
			};
		}

		protected override byte[] OnEncode(Data.DefaultSettings value)
		{
			var ret = new byte[14];
			BitConverterExtension.GetBytes(value.ManufacturerNumber, true, ret, 0);

			ret[4] = (byte)((value.ProductionYear & 0x7f) | (GetWeight(value.Weight) ? 0x80 : 0x00));

			ret[5] = (byte)value.Manufacturer;

			if (value.Type.Length <= 6)
			{
				// Shorter text is padded with spaces to 6 characters, and decoding trims them off.
				Encoding.UTF8.GetBytes(value.Type.PadRight(6)).CopyTo(ret, 6);
			}
			else
			{
				throw new Exception("Type is too long");
			}

			ret[12] = value.NozzleSpacing;
			// Qmax is stored doubled: 2.5 encodes as byte 5, and decoding divides by 2 to get 2.5
			// back.
			ret[13] = (byte)(value.Qmax * 2);

			return ret;
		}
	}
}
