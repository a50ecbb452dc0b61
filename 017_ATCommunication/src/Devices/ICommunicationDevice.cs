/*
 * Declares the events a communication device raises: a completed transaction, whose arguments are
 * typed by frame, and a sent frame.
 */
using  AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices
{
	public delegate void FrameEventHandler(FrameBase frame);

	public interface ICommunicationDevice<TTransactionArgs, TFrame>
		where TTransactionArgs : TransactionCompletedArgs<TFrame>, new()
	{
		event TaskCompletedEventHandler<TTransactionArgs, TFrame> TransactionCompleted;
		event FrameEventHandler FrameSent;
	}
}
