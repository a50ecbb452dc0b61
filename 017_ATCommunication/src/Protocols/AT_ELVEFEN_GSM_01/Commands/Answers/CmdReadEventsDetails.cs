/*
 * Response holding a list of event records, each a fixed 13-byte block. Decoding numbers every
 * block by its slot position but keeps only blocks with a positive Quantity, so the kept numbers
 * can have gaps. Encoding sorts the list by Number with the nested comparer and then writes the
 * records back to back.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers
{
	public class CmdReadEventsDetails : CommandDataResponse<byte, byte>
	{
		private class EventDetailsComparer : IComparer<EventDetails>
		{
			public int Compare(EventDetails x, EventDetails y)
			{
				if (x.Number > y.Number)
					return 1;

				if (x.Number < y.Number)
					return -1;

				return 0;
			}
		}

		public List<EventDetails> EventsDetails { get; private set; }

		public override byte Code
		{
			get { return CommandCodes.ReadEventsDetails; }
		}

		public CmdReadEventsDetails(List<EventDetails> eventsDetails)
		{
		    EventsDetails = eventsDetails;
		}

	    public CmdReadEventsDetails() { }

		protected override void OnDecode(byte[] encodedData)
		{
			var eventsDetailsList = new List<EventDetails>();
			// Number counts every slot, dropped ones included, and is a byte, so it wraps to 0
			// after 256 blocks.
			byte number = 0;

			for (var i = 0; i < encodedData.Length; i += 13)
			{
				var eventDetails = new EventDetails(number, encodedData.GetSubArray(i, 13));
				eventDetails.Decode();

				// Empty slots are skipped, yet the next kept record still gets its own slot
				// number.
				if (eventDetails.Quantity > 0)
					eventsDetailsList.Add(eventDetails);

				number++;
			}

			EventsDetails = eventsDetailsList;
		}

		protected override byte[] OnEncode()
		{
			// Sort reorders EventsDetails itself, not a copy. The offset comes from list position,
			// not Number: with Numbers 0 and 2, the records land at offsets 0 and 13.
			EventsDetails.Sort(new EventDetailsComparer());
			var encodedData = new Byte[EventsDetails.Count * 13];

			for (var i = 0; i < EventsDetails.Count; i++)
			{
				var eventDetails = EventsDetails[i];

				eventDetails.Encode();
				Array.Copy(eventDetails.Data, 0, encodedData, i * 13, 13);
			}

			return encodedData;
		}
	}
}
