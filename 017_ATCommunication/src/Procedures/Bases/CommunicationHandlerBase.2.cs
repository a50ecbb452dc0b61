/*
 * Abstract transport that sends request frames to a terminal device, sets AES keys and reports the
 * outcome of each exchange through TransactionCompleted, which ProcedureBase subscribes to in
 * order to drive its commands.
 */
using System;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Procedures.Bases
{
	public abstract class CommunicationHandlerBase : IDisposable
	{
		public event TransactionCompletedEventHandler TransactionCompleted;

		protected virtual void OnTransactionCompleted(TransactionCompletedEventArgs args)
		{
			// The delegate is copied to a local so a subscriber removed meanwhile does not leave a
			// null to invoke.
			var handler = this.TransactionCompleted;
			if (handler != null)
			{
				handler(this, args);
			}
		}

		public abstract void Cancel();

		public abstract void RunRequest(TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout);

		public abstract void SetEncryptionKey(byte[] aesKey, TimeSpan timeout);

		public abstract TimeSpan Timeout { get; }

		public abstract void Dispose();
	}
}
