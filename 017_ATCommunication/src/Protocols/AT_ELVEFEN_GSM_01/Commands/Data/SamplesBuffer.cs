/*
 * Parses and builds a samples block: a 21-byte header followed by two channels of 3-byte samples.
 * Decode fills the properties from Data, and the byte-array constructor runs it at once. Encode
 * builds a new array from the properties and replaces Data. Decode sizes the channels from the
 * header's NoOfSamples, while Encode sizes them from Channel1Samples.Count, so callers must keep
 * the two equal. Both paths throw for counts above 250.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data
{
	public class SamplesBuffer
	{
		public Byte[] Data { get; protected set; }

		public UInt16 MaxOfSamles { get; set; }

		public UInt16 RemainingNoOfSamples { get; set; }

		public UInt16 NoOfSamples { get; set; }

		public MeasuringClockPeriod Period { get; set; }

		public DateTime SamplesDateTime { get; set; }

		public UInt32 Cnt1 { get; set; }

		public UInt32 Cnt2 { get; set; }

		public List<UInt32> Channel1Samples { get; set; }

		public List<UInt32> Channel2Samples { get; set; }

		public SamplesBuffer(byte[] data)
		{
			Data = data;

			Decode();
		}

		public SamplesBuffer()
		{

		}

		public void Decode()
		{
			// Offsets 0, 2 and 4 hold the three 16-bit counts, 6 holds the period, 7 up to 12 hold
			// the BCD date and time, and 13 and 17 hold the two 32-bit counters.
			MaxOfSamles = Data.ToUInt16(0, true);
			RemainingNoOfSamples = Data.ToUInt16(2, true);
		    NoOfSamples = Data.ToUInt16(4, true);

            // Capping the count at 250 bounds the block at 21 + 250 * 6 = 1521 bytes.
            if (NoOfSamples > 250)
                throw new IndexOutOfRangeException(String.Format("Invalid samples count, current value: {0}.", NoOfSamples));

		    Period = (MeasuringClockPeriod)Data[6];
			SamplesDateTime = Data.BcdToDateTime(7);
			Cnt1 = Data.ToUInt32(13, true);
			Cnt2 = Data.ToUInt32(17, true);

			Channel1Samples = DecodeChannelSamples(Data, 21, NoOfSamples);
			// Channel 2 begins right after channel 1: with 2 samples, channel 1 spans offsets 21
			// to 26 and channel 2 spans 27 to 32.
			Channel2Samples = DecodeChannelSamples(Data, 21 + NoOfSamples * 3, NoOfSamples);
		}

		public void Encode()
		{
            if (NoOfSamples > 250)
                throw new IndexOutOfRangeException(String.Format("Invalid samples count, current value: {0}.", NoOfSamples));

		    // Header plus 3 bytes per sample for each channel; 2 samples per channel give 21 + 12
		    // = 33 bytes.
		    var data = new Byte[21 + Channel1Samples.Count * 3 * 2];

			MaxOfSamles.GetBytes(true, data, 0);
			RemainingNoOfSamples.GetBytes(true, data, 2);
			NoOfSamples.GetBytes(true, data, 4);
			data[6] = (Byte)Period;
			SamplesDateTime.DateTimeToBcdBytes(data, 7);

			Cnt1.GetBytes(true, data, 13);
			Cnt2.GetBytes(true, data, 17);

			EncodeChannelSamples(Channel1Samples, data, 21);
			EncodeChannelSamples(Channel2Samples, data, 21 + Channel1Samples.Count * 3);

			Data = data;
		}

		public override string ToString()
		{
			return String.Format(
				"MaxOfSamles: {0}\r\n" +
				"RemainingNoOfSamples {1}:\r\n" +
				"NoOfSamples {2}:\r\n" +
				"Period: {3}\r\n" +
				"SamplesDateTime: {4}\r\n" +
				"Cnt1 {5}\r\n" +
				"Cnt2: {6}\r\n" +
				"Channel1SamplesCount:\r\n{7}\r\n\r\n" +
				"Channel2SamplesCount:\r\n{8}\r\n",
				MaxOfSamles, RemainingNoOfSamples, NoOfSamples, Period, SamplesDateTime, Cnt1, Cnt2, Channel1Samples.Count, Channel1Samples.Count);
		}

		/// <summary>
		/// Reads samplesCount consecutive 3-byte values from index, stepping by 3 up to index +
		/// samplesCount * 3.
		/// </summary>
		private List<UInt32> DecodeChannelSamples(byte[] data, Int32 index, Int32 samplesCount)
		{
			var channelSamples = new List<UInt32>(samplesCount);

			var stopIndex = index + samplesCount * 3;

			for (var i = index; i < stopIndex; i += 3)
			{
				var cnt = data.ToUInt32(i, 3, true);
				channelSamples.Add(cnt);
			}

			return channelSamples;
		}

		/// <summary>
		/// Writes the samples in list order at 3-byte steps from destinationIndex.
		/// </summary>
		private void EncodeChannelSamples(List<UInt32> channelSamples, byte[] destinationArray, Int32 destinationIndex)
		{
			for (var i = 0; i < channelSamples.Count; i++)
			{
				channelSamples[i].GetBytes(true, destinationArray, destinationIndex);
				destinationIndex += 3;
			}
		}
	}
}
