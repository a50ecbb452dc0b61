/*
 * Sets the CRC start value and the shared lookup table once, in the constructor, by calling
 * abstract properties. These overrides run before subclass constructors, so they must return
 * constants.
 */
namespace AT.Checksum
{
	public abstract class Crc16PolynomialBase : Crc16Base
	{
		#region Fields

		protected ushort[] PolynomialTable;
		protected ushort InitialValue;

		#endregion

		#region Properties

		public abstract InitialValue InitialValueType { get; }
		public abstract ushort Polynomial { get; }

		#endregion

		#region Constructors

		protected Crc16PolynomialBase()
		{
			InitialValue = (ushort)InitialValueType;
			PolynomialTable = AT.Checksum.PolynomialTable.GetTable(Polynomial);
		}
		
		#endregion
	}
}
