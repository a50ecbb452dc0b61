namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
	/// <summary>
	/// Programming status class.
	/// </summary>
	public class ProgrammingProgress
	{
		/// <summary>
		/// Gets device serial number.
		/// </summary>
		/// <value>
		/// The device serial number.
		/// </value>
		public uint DeviceSn { get; }

		/// <summary>
		/// Gets currently programmed block.
		/// </summary>
		/// <value>
		/// The block.
		/// </value>
		public ushort Block { get; }

		/// <summary>
		/// Gets maximal number of blocks.
		/// </summary>
		/// <value>
		/// The blocks.
		/// </value>
		public ushort Blocks { get; }

		/// <summary>
		/// Gets received signal strength.
		/// </summary>
		/// <value>
		/// The RSSI.
		/// </value>
		public sbyte Rssi { get; }

		/// <summary>
		/// Gets frequency correction.
		/// </summary>
		/// <value>
		/// The AFC.
		/// </value>
		public short Afc { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgrammingProgress"/> class.
		/// </summary>
		/// <param name="deviceSn">Device serial number.</param>
		/// <param name="block">Block number.</param>
		/// <param name="blocks">Total number of blocks.</param>
		/// <param name="rssi">RSSI.</param>
		/// <param name="afc">AFC.</param>
		public ProgrammingProgress( uint deviceSn, ushort block, ushort blocks, sbyte rssi, short afc )
		{
			// Values are stored without range checks, and Block is not compared with Blocks. Rssi
			// and Afc are signed, so negative values are valid.
			DeviceSn = deviceSn;
			Block = block;
			Blocks = blocks;
			Rssi = rssi;
			Afc = afc;
		}
	}
}
