/*
 * Holds a 9-byte tip-error event record: the first and last occurrence times, three bytes each
 * through RtcClock3B, followed by three one-byte counters. Decode reads the fields in order and
 * builds the instance through the constructor, which rejects null times. Encode writes the fields
 * back at the same offsets.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class TipErrorEventData : IRegister
	{
		int IRegister.DataLength
		{
			get { return 9; }
		}

		Register IRegister.Register
		{
			get { return Register.TipErrorEvent; }
		}

		public RtcClock3B FirstOccurrence { get; private set; }

		public RtcClock3B LastOccurrence { get; private set; }

		public byte TipSkipCounter { get; private set; }

		public byte TipInaccuracyCounter { get; private set; }

		public byte TipErrorStatusCounter { get; private set; }

		/// <summary>
		/// Both RtcClock3B values must be non-null, because Encode calls them directly. Each
		/// counter is a plain byte from 0 to 255.
		/// </summary>
		public TipErrorEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte tipSkipCounter, byte tipInaccuracyCounter, byte tipErrorStatusCounter)
		{
			if (firstOccurrence == null)
				throw new ArgumentNullException("firstOccurrence");
			if (lastOccurrence == null)
				throw new ArgumentNullException("lastOccurrence");

			FirstOccurrence = firstOccurrence;
			LastOccurrence = lastOccurrence;
			TipSkipCounter = tipSkipCounter;
			TipInaccuracyCounter = tipInaccuracyCounter;
			TipErrorStatusCounter = tipErrorStatusCounter;
		}

		public static TipErrorEventData Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			if ((index < 0) || (encodedData.Length < index + 9))
				throw new ArgumentException("index");

			// The two times take bytes 0-2 and 3-5.
			var firstOccurrence = RtcClock3B.Decode(encodedData, index);
			var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
			// The counters follow at bytes 6, 7 and 8, in the order skip, inaccuracy, error
			// status. Encode must keep the same order.
			var tipSkipCounter = encodedData[index + 6];
			var tipInaccuracyCounter = encodedData[index + 7];
			var tipErrorStatusCounter = encodedData[index + 8];

			return new TipErrorEventData(firstOccurrence, lastOccurrence, tipSkipCounter, tipInaccuracyCounter, tipErrorStatusCounter);
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			// The full 9-byte span is checked before the writes, so a short buffer changes no
			// bytes.
			if ((index < 0) || (destination.Length < index + 9))
				throw new ArgumentException("index");

			FirstOccurrence.Encode(destination, index);
			LastOccurrence.Encode(destination, index + 3);
			destination[index + 6] = TipSkipCounter;
			destination[index + 7] = TipInaccuracyCounter;
			destination[index + 8] = TipErrorStatusCounter;
		}
	}
}
