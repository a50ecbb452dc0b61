using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS
{
    /// <summary>
    /// Only DateTime is filled in by decoding; the other fields keep their defaults.
    /// </summary>
    public class DeviceReads
    {
	    public DateTime DateTime { get; protected set; }

		public Byte[] Data { get; protected set; }


		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte CiFIeld { get; set; }

		/// <summary>
		/// 4 Byte
		/// </summary>
		public UInt32 IdentNo { get; set; }

		/// <summary>
		/// 2 Byte
		/// </summary>
		public UInt16 Mfield { get; set; }

		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte Version { get; set; }

		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte Medium { get; set; }

		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte Acc { get; set; }

		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte Status { get; set; }

		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte Cfg { get; set; }

		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte Dif { get; set; }

		/// <summary>
		/// 1 Byte
		/// </summary>
		public Byte DifeVif { get; set; }

		public Byte DifeVifVideValue { get; set; }

	    public DeviceReads(Byte[] data, Int32 startIndex)
	    {
		    Data = data;

		    Decode(startIndex);
	    }

		public void Decode(Int32 startIndex)
		{
			// The BCD date and time begin 2 bytes after startIndex.
			DateTime = Data.BcdToDateTime(startIndex + 2);
		}

		public void Encode()
		{
			
		}
    }
}
