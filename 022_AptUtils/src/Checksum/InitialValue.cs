namespace Apt.Utils.Checksum
{
	/// <summary>
	/// Describes initial value of crc16 calculation.
	/// </summary>
	public enum InitialValue
	{
		/// <summary>
		/// Initial value = 0x0000.
		/// </summary>
		Zeros = 0x0000,

		/// <summary>
		/// Initial value = 0xFFFF.
		/// </summary>
		NonZero1 = 0xFFFF,

		/// <summary>
		/// Initial value = 0x1D0F.
		/// </summary>
		NonZero2 = 0x1D0F,
	}
}
