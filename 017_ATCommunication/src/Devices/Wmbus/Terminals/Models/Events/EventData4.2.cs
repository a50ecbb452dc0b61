/*
 * Decodes a ten-byte event record with first and last 3-byte clock stamps, a count byte at offset
 * 6 and a 3-byte raw volume at offset 7. The raw volume is converted by VolumeCalculator using the
 * pulse type and unit given to the constructor. It is then rounded to the decimal places also
 * fixed there.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
	using System;

	using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
	using AT.Models.Parameters;
	using Apt.Utils.Conversion;
	using AT.Enums;
	using Apt.Utils;
	using Apt.Utils.Conversion;

	public class EventData4 : EventDataBase
	{
		private readonly WaterMeterPulseTypes _pulseType;
		private readonly Units _volumeUnit;
		private readonly sbyte _volumeDecimalPlaces;

		public byte Count;
		public RtcClock3B FirstOccurence;
		public RtcClock3B LastOccurence;
		public decimal Volume;

		/// <summary>
		/// Virtual, so a subclass can return a different pulse type, and Decode then uses it in the
		/// volume calculation.
		/// </summary>
		protected virtual WaterMeterPulseTypes PulseType
		{
			get
			{
				return _pulseType;
			}
		}

		internal virtual Units VolumeUnit
		{
			get
			{
				return _volumeUnit;
			}
		}

		internal EventData4(
			WaterMeterPulseTypes pulseType,
			Units volumeUnit,
			sbyte volumeDecimalPlaces)
		{
			_pulseType = pulseType;
			_volumeUnit = volumeUnit;
			_volumeDecimalPlaces = volumeDecimalPlaces;
		}

		internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
		{
			if (deviceDateTimeProvider == null)
			{
				throw new ArgumentNullException("deviceDateTimeProvider");
			}

			DateTime? deviceDateTime = deviceDateTimeProvider.DateAndTime;

			FirstOccurence = new RtcClock3B(deviceDateTime, 0, encodedData);
			LastOccurence = new RtcClock3B(deviceDateTime, 3, encodedData);
			Count = encodedData[6];
			uint volume = encodedData.ToUInt32(7, 3, true);
			// Turns the raw count into a volume in VolumeUnit; the rounding on the next line uses
			// the constructor's decimal places.
			decimal fullValue = VolumeCalculator.CalculateVolume(PulseType, VolumeUnit, volume);
			Volume = MathExtensions.Round(fullValue, _volumeDecimalPlaces);
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2} {3}",
				FirstOccurence,
				LastOccurence.Date,
				Count,
				Volume);
		}
	}
}
