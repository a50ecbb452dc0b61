using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
	public class RadioData
	{
		#region Public properties
		/// <summary>
		/// Radio signal strengths indicator
		/// </summary>
		public Double Rssi { get; private set; }

		/// <summary>
		/// Automatic frequency correction
		/// </summary>
		public Double Afc { get; private set; }

		/// <summary>
		/// Total received bits
		/// </summary>
		public UInt16 TotalBits { get; private set; }

		/// <summary>
		/// High level received bits
		/// </summary>
		public UInt16 HighBits { get; private set; }

		/// <summary>
		/// Fail received bits
		/// </summary>
		public UInt16 FailBits { get; private set; }
		#endregion

		#region Construtors
		public RadioData(Double rssi, Double afc, UInt16 totalBits, UInt16 highBits, UInt16 failBits)
		{
			Rssi = rssi;
			Afc = afc;
			TotalBits = totalBits;
			HighBits = highBits;
			FailBits = failBits;
		}
		#endregion
	}
}
