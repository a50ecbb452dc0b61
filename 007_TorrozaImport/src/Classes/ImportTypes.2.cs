/*
 * Three import kinds; Settings builds a connection string only for InkasentPc3Mdb.
 */
namespace Torroza.Import.Classes
{
	public enum ImportTypes
	{
		InkasentPc3Mdb,
		InkasentPc3Csv,
        InkasentAes
	}
}
