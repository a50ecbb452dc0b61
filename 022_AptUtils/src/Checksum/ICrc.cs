/*
 * Appends a checksum to data, or checks one over a whole buffer, its tail or a range.
 */
namespace Apt.Utils.Checksum
{
	public interface ICrc
	{
		byte[] AppendCrc(byte[] data);
		bool CheckCrc(byte[] data);
		bool CheckCrc(byte[] data, int index);
		bool CheckCrc(byte[] data, int index, int length);
	}
}
