/*
 * Defines transaction states stored as single bytes; the numeric values are not contiguous.
 */
namespace AT.Communication.Devices.NfcV
{
	public enum InternalTransactionStatus : byte
	{
		Completed = 0,
		Aborted = 2,
		Canceled = 3,
		Receiving = 5
	}
}
