using System;
using AT.Communication.Protocols.EncodedData;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
	/// <summary>
	/// Class of base register event
	/// </summary>
	public abstract class EventBase : EncodedDataBase
	{
		/// <summary>
		/// Gets event
		/// </summary>
		public abstract byte EventCode { get; }

		/// <summary>
		/// Gets date of first occurence
		/// </summary>
		public DateTime? FirstOccurence { get; private set; }

		/// <summary>
		/// Gets date of last occurence
		/// </summary>
		public DateTime? LastOccurence { get; private set; }

		/// <summary>
		/// Gets date of end of last occurence
		/// </summary>
		public DateTime? LastOccurenceEnd { get; private set; }

		/// <summary>
		/// Gets number of occurence
		/// </summary>
		public ushort Count { get; private set; }

		/// <summary>
		/// Gets or sets source of event
		/// </summary>
		public byte Source { get; set; }

        /// <summary>
        /// Gets given length of event information block
        /// </summary>
        public abstract byte Length { get; }

		/// <summary>
		/// Method decode event  from passed data
		/// </summary>
		/// <param name="encodedData"></param>
		/// <exception cref="ArgumentNullException"><paramref name="encodedData"/> can`t be null</exception>
		protected override void OnDecode(byte[] encodedData)
		{
		    // The data must hold at least 18 bytes: source at 0, three BCD dates at 2, 8 and 14,
		    // and a count at 16.
		    if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
			Source = encodedData[0];
		    FirstOccurence = encodedData.BcdToDateTime(2);
		    LastOccurence = encodedData.BcdToDateTime(8);
		    LastOccurenceEnd = encodedData.BcdToDateTime(14);
			// Uses the default byte order of the ToUInt16 extension.
			Count = encodedData.ToUInt16(16);
		}
	}
}
