/*
 * Callback that receives transaction arguments derived from TransactionCompletedArgs for the frame
 * type.
 */
namespace AT.Communication.Devices
{
	public delegate void TaskCompletedEventHandler<TTransactionArgs, TFrame>(TTransactionArgs transaction)
		where TTransactionArgs : TransactionCompletedArgs<TFrame>, new();
}
