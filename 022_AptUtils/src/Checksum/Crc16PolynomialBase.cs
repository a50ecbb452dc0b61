/*
 * Holds the register start value and the lookup table built from Polynomial. The constructor reads
 * the abstract properties before any subclass constructor runs, so overrides must not depend on
 * subclass fields.
 */
namespace Apt.Utils.Checksum
{
	public abstract class Crc16PolynomialBase : Crc16Base
	{
		#region Fields

		protected ushort[] PolynomialTable;
		protected ushort InitialValue;

		#endregion Fields

		#region Properties

		public abstract InitialValue InitialValueType { get; }

		public abstract ushort Polynomial { get; }

		#endregion Properties

		#region Constructors

		protected Crc16PolynomialBase()
		{
			InitialValue = (ushort) InitialValueType;
			PolynomialTable = Checksum.PolynomialTable.GetTable(Polynomial);
		}

		#endregion Constructors
	}
}
