/*
 * Runs a request frame as a transaction that waits for a separate, shorter confirmation alongside
 * the main response. OnRun starts the confirmation sub-transaction and then the base run. When the
 * confirmation ends, it is disposed and ConfirmationTransactionCompleted is raised. The whole
 * transaction then completes early on a confirmation timeout, or on success when no response is
 * required. Otherwise buffered bytes go through GetResponse, which checks them against the
 * request's command field and parses them with the crypto engine. Completing the transaction
 * cancels any confirmation still pending.
 */
using System;
using AT.Communication.Devices;
using AT.Communication.Protocols.BT1;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02
{
	public class Transaction : TransactionBase<Frame, TransactionCompletedArgs>
	{
		private readonly CryptoEngineBase _cryptoEngine;
		private ConfirmationTransaction _confirmationTransaction;
	
		public Transaction(CryptoEngineBase cryptoEngine, Frame request, TimeSpan confirmationTimeout, TimeSpan timeout, IDataSource dataSource) : base(request, timeout, dataSource)
		{
			if (cryptoEngine == null)
				throw new ArgumentNullException("cryptoEngine");
			_cryptoEngine = cryptoEngine;
			
			// The confirmation must expire strictly before the overall timeout. For example, 1 s
			// with 5 s passes, but 5 s with 5 s throws.
			if (timeout <= confirmationTimeout)
				throw new ArgumentOutOfRangeException("confirmationTimeout");

			_confirmationTransaction = new ConfirmationTransaction(request, confirmationTimeout, dataSource);
			_confirmationTransaction.TransactionCompleted += new AT.Prototypes.EventHandler<TransactionCompletedArgs>(_confirmationTransaction_TransactionCompleted);
		}

		protected override bool IsBufferingData
		{
			get
			{
				return true;
			}
		}

		public event AT.Prototypes.EventHandler<ConfirmationCompletedArgs<Frame>> ConfirmationTransactionCompleted;
		/// <summary>
		/// Subscribers see success only when the confirmation neither timed out nor was canceled.
		/// </summary>
		void _confirmationTransaction_TransactionCompleted(object sender, TransactionCompletedArgs e)
		{
			if (_confirmationTransaction != null)
			{
				_confirmationTransaction.Dispose();
				_confirmationTransaction = null;
			}

			if (ConfirmationTransactionCompleted != null)
				ConfirmationTransactionCompleted(this, new ConfirmationCompletedArgs<Frame>(Request, !e.Canceled && !e.Timeout));

			// A confirmation timeout ends the whole transaction with ConfirmationTimeout set, not
			// Timeout.
			if (e.Timeout)
			{
				OnTransactionCompleted(new TransactionCompletedArgs() { Canceled = false, ConfirmationTimeout = true, Request = Request, Response = null, Timeout = false});
				return;
			}
			// When a response is required, the transaction stays open for GetResponse or the main
			// timeout.
			if (e.CompletedSuccesful && !e.IsResponseRequired)
				OnTransactionCompleted(new TransactionCompletedArgs() { Canceled = false, ConfirmationTimeout = false, Request = Request, Response = null, Timeout = false });
		}

		protected override void OnRun()
		{
			// The confirmation wait is started before the main one.
			_confirmationTransaction.Run();
			base.OnRun();
		}
		
		protected override Frame GetResponse(byte[] dataReceived, Frame request)
		{
			if (dataReceived == null)
				return null;

			if (request == null || request.CommandField == null)
				return null;

			if (dataReceived.Length <= 1) // at least 2 bytes
				return null;

			// The first byte is read as the command field so mismatched data is rejected before
			// full frame parsing.
			CommandField commandField = new CommandField(dataReceived[0]);

			if (!request.CommandField.ValidateAnswer(commandField))
				return null;

			Frame response = Frame.Find(_cryptoEngine, dataReceived);
			if (response == null || response.CommandField == null)
				return null;

			// An Ok answer must echo the request's command code. Non-Ok answers pass through so
			// error codes reach the caller.
			if (response.CommandField.AnswerCode == AnswerCodes.Ok && (response.CommandField.CommandCode != request.CommandField.CommandCode))
				return null;

			return response;
		}

		protected override void OnTransactionCompleted(TransactionCompletedArgs args)
		{
			// This stops a still-running confirmation so its handler cannot complete the
			// transaction a second time.
			if (_confirmationTransaction != null)
				_confirmationTransaction.Cancel(false);

			base.OnTransactionCompleted(args);
		}

		protected override void OnDisposing()
		{
			base.OnDisposing();

			if (_confirmationTransaction != null)
			{
				_confirmationTransaction.Dispose();
				_confirmationTransaction = null;
			}
		}
	}
}
