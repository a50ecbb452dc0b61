/*
 * Wraps a 32-bit unsigned volume stored in four bytes. Decode and Encode pass the same true flag
 * to BitConverterExtension, so they read and write one layout.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using Apt.Utils.Conversion;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class Volume : IRegister
	{
		int IRegister.DataLength
		{
			get
			{
				return 4;
			}
		}

		Register IRegister.Register
		{
			get
			{
				return Register.Volume;
			}
		}

		public uint Value { get; private set; }

		public Volume(uint value)
		{
			Value = value;
		}

		public static Volume Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			// Four bytes must remain from index, so the last accepted start is Length - 4.
			if ((index < 0) || (encodedData.Length < index + 4))
				throw new ArgumentException("index");

			return new Volume(BitConverterExtension.ToUInt32(encodedData, index, true));
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			// The span is checked before GetBytes writes, so a short buffer is left untouched.
			if ((index < 0) || (destination.Length < index + 4))
				throw new ArgumentException("index");

			BitConverterExtension.GetBytes(Value, true, destination, index);
		}
	}
}
