namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	/// <summary>
	/// Structure defining sniffed frame.
	/// </summary>
	public struct SniffedFrame
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SniffedFrame"/> struct.
		/// </summary>
		/// <param name="timeStamp">Sniffed time stamp in seconds since the device was programmed.</param>
		/// <param name="afc">Frequency correction coefficient.</param>
		/// <param name="rssi">Received signal strength indicator.</param>
		/// <param name="frame">Wmbus frame.</param>
		public SniffedFrame( uint timeStamp, short afc, sbyte rssi, Wmbus.Frame frame )
		{
			// Values are stored as given. Timestamp counts seconds since the device was
			// programmed, not wall-clock time, and Afc and Rssi are signed.
			Timestamp = timeStamp;
			Afc = afc;
			Rssi = rssi;
			Frame = frame;
		}

		/// <summary>
		/// Sniffed time stamp in seconds since the device was programmed.
		/// </summary>
		public uint Timestamp { get; }

		/// <summary>
		/// Frequency correction coefficient.
		/// </summary>
		public short Afc { get; }

		/// <summary>
		/// Received signal strength indicator.
		/// </summary>
		public sbyte Rssi { get; }

		/// <summary>
		/// Received wmbus frame.
		/// </summary>
		public Wmbus.Frame Frame { get; }
	}
}
