/*
 * Wraps a 16-bit unsigned working-days value stored in two bytes. Decode and Encode pass the same
 * true flag to BitConverterExtension, so both use one layout.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using Apt.Utils.Conversion;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class WorkingDays : IRegister
	{
		int IRegister.DataLength
		{
			get
			{
				return 2;
			}
		}

		Register IRegister.Register
		{
			get
			{
				return Register.WorkingDays;
			}
		}

		public ushort Value { get; private set; }

		public WorkingDays(ushort value)
		{
			Value = value;
		}

		public static WorkingDays Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			// Two bytes must remain from index, so the last accepted start is Length - 2.
			if ((index < 0) || (encodedData.Length < index + 2))
				throw new ArgumentException("index");

			return new WorkingDays(BitConverterExtension.ToUInt16(encodedData, index, true));
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			// The span is checked before GetBytes writes, so a short buffer stays unchanged.
			if ((index < 0) || (destination.Length < index + 2))
				throw new ArgumentException("index");

			BitConverterExtension.GetBytes(Value, true, destination, index);
		}
	}
}
