/*
 * Packs five meter settings into one byte. The tip lighting period is bit 7, the averaging
 * duration bit 6, the volume per revolution bits 5-4, the meter range bits 3-2 and the sampling
 * period bits 1-0. Decode splits the byte into these fields, and Encode() rebuilds it for the
 * register interface.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Enums;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class WaterMeter : IRegister
	{
		int IRegister.DataLength
		{
			get { return 1; }
		}

		Register IRegister.Register
		{
			get { return Register.WaterMeter; }
		}

		public TipLightingPeriod TipLightingPeriod { get; private set; }

		public AveragingDuration AveragingDuration { get; private set; }

		public SamplingPeriod SamplingPeriod { get; private set; }

		public MeterRange MeterRange { get; private set; }

		public VolumePerRev VolumePerRev { get; private set; }

		/// <summary>
		/// The constructor takes the settings in a different order from the bit layout.
		/// </summary>
		public WaterMeter(MeterRange meterRange, VolumePerRev volumePerRev, AveragingDuration averagingDuration,
			SamplingPeriod samplingPeriod, TipLightingPeriod tipLightingPeriod)
		{
			MeterRange = meterRange;
			VolumePerRev = volumePerRev;
			AveragingDuration = averagingDuration;
			SamplingPeriod = samplingPeriod;
			TipLightingPeriod = tipLightingPeriod;
		}

		public static WaterMeter Decode(byte encodedData)
		{
			// For example, 0xA7 decodes to tip lighting period 1, averaging duration 0, volume per
			// revolution 2, meter range 1 and sampling period 3.
			var tipLightingPeriod = (TipLightingPeriod)((encodedData & 0x80) >> 7);
			var averagingDuration = (AveragingDuration)((encodedData & 0x40) >> 6);
			var volumePerRev = (VolumePerRev)((encodedData >> 4) & 0x03);
			var meterRange = (MeterRange)((encodedData >> 2) & 0x03);
			var samplingPeriod = (SamplingPeriod)(encodedData & 0x03);

			return new WaterMeter(meterRange, volumePerRev, averagingDuration, samplingPeriod, tipLightingPeriod);
		}

		public byte Encode()
		{
			// Only the two one-bit fields are masked. The other three are ORed in as given, so
			// each must fit in two bits or it overwrites the field above it.
			return (byte)(((byte)TipLightingPeriod & 0x01) << 7 | ((byte)AveragingDuration & 0x01) << 6
				| (byte)VolumePerRev << 4 | (byte)MeterRange << 2 | (byte)SamplingPeriod);
		}

		void IRegister.Encode(byte[] destination, int index)
		{
			if (index >= destination.Length)
				throw new ArgumentException("index");

			destination[index] = Encode();
		}
	}
}
