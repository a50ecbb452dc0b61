/*
 * Holds a 2-byte water-leakage threshold register: the threshold byte followed by the duration
 * byte. Decode and Encode copy both bytes unchanged in that order.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class WaterLeakageThreshold : IRegister
	{
		int IRegister.DataLength
		{
			get { return 2; }
		}

		Register IRegister.Register
		{
			get { return Register.WaterLeakageThreshold; }
		}

		public byte Threshold { get; private set; }

		public byte Duration { get; private set; }

		public WaterLeakageThreshold(byte threshold, byte duration)
		{
			Threshold = threshold;
			Duration = duration;
		}

		public static WaterLeakageThreshold Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			// Two bytes must remain from index, so the last accepted start is Length - 2.
			if ((index < 0) || (encodedData.Length < index + 2))
				throw new ArgumentException("index");

			return new WaterLeakageThreshold(encodedData[index], encodedData[index + 1]);
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			if ((index < 0) || (destination.Length < index + 2))
				throw new ArgumentException("index");

			// The threshold goes first and the duration second, matching the order Decode reads
			// them.
			destination[index] = Threshold;
			destination[index + 1] = Duration;
		}
	}
}
