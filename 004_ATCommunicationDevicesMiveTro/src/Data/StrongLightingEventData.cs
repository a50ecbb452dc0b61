/*
 * Holds a 10-byte strong-lighting event record: the first and last occurrence times, an event
 * count and a duration. Decode and Encode share one layout. Each time is handed to RtcClock3B at
 * its own offset, and the duration is a 3-byte value handled by BitConverterExtension.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using Apt.Utils.Conversion;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class StrongLightingEventData : IRegister
	{
		int IRegister.DataLength
		{
			get { return 10; }
		}

		Register IRegister.Register
		{
			get { return Register.StrongLightingEvent; }
		}

		public byte Count { get; private set; }

		public uint Duration { get; private set; }

		public RtcClock3B FirstOccurrence { get; private set; }

		public RtcClock3B LastOccurrence { get; private set; }

		/// <summary>
		/// Both times must be non-null, because Encode calls them without checking. The count and
		/// duration accept any value.
		/// </summary>
		public StrongLightingEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, uint duration)
		{
			if (firstOccurrence == null)
				throw new ArgumentNullException("firstOccurrence");
			if (lastOccurrence == null)
				throw new ArgumentNullException("lastOccurrence");

			FirstOccurrence = firstOccurrence;
			LastOccurrence = lastOccurrence;
			Count = count;
			Duration = duration;
		}

		public static StrongLightingEventData Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			if ((index < 0) || (encodedData.Length < index + 10))
				throw new ArgumentException("index");

			// Layout: bytes 0-2 hold the first occurrence, bytes 3-5 the last occurrence, byte 6
			// the count and bytes 7-9 the duration.
			var firstOccurrence = RtcClock3B.Decode(encodedData, index);
			var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
			var count = encodedData[index + 6];
			// The duration is read as three bytes with the same true flag that Encode passes to
			// GetBytes, so both directions agree on byte order.
			var duration = BitConverterExtension.ToUInt32(encodedData, index + 7, 3, true);

			return new StrongLightingEventData(firstOccurrence, lastOccurrence, count, duration);
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			// The whole 10-byte span is checked before any write, so a short buffer is rejected
			// before it is partly overwritten.
			if ((index < 0) || (destination.Length < index + 10))
				throw new ArgumentException("index");

			FirstOccurrence.Encode(destination, index);
			LastOccurrence.Encode(destination, index + 3);
			destination[index + 6] = Count;
			BitConverterExtension.GetBytes(Duration, 3, true, destination, index + 7);
		}
	}
}
