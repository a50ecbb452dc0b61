/*
 * Carries the outcome of an AT_WMBUS_16_PROG transaction: a CommunicationErrors value, defaulting
 * to NoErrors, plus all received frames. Success requires both the base result and NoErrors.
 */
using AT.Communication.Protocols.AT_WMBUS_16_PROG;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands;

namespace AT.Communication.Devices.AT_WMBUS_16_PROG
{
	public class TransactionCompletedArgs : Devices.TransactionCompletedArgs<Protocols.AT_WMBUS_16_PROG.Frame>
	{
		public CommunicationErrors CommunicationError { get; set; }

		public Frame[] AllFrames { get; set; }

		public TransactionCompletedArgs()
		{
			CommunicationError = CommunicationErrors.NoErrors;
		}

		public override bool CompletedSuccesful
		{
			get
			{
				// For example, a base success combined with DataError still counts as failed.
				return base.CompletedSuccesful && CommunicationError == CommunicationErrors.NoErrors;
			}
		}


		public override string ToString()
		{
			var res = AllFrames != null ? AllFrames.Length : 0;

			// Protocol errors are reported before the Canceled, success and Timeout flags. Those
			// flags are read only in the default branch, which is reached only for values other
			// than the five cases listed.
			switch (CommunicationError)
			{
				case CommunicationErrors.NoErrors:
					return string.Format("Data frames recived {0} - Completed sucesfull", res);
				case CommunicationErrors.AckTimeout:
					return "Acknowledge timeout";
				case CommunicationErrors.NoAcknowledge:
					return "NoAcknowledge recived";
				case CommunicationErrors.DataError:
					return "Data error recived";
				case CommunicationErrors.ExecutionError:
					return "Execution error recived";
				default:
					if (Canceled)
					{
						return "Transaction canceled";
					}

					if (CompletedSuccesful)
					{
						return "Transaction ComletedSuccesful";
					}

					if (Timeout)
					{
						return "Transaction Timeout";
					}

					return "Transaction state unknown";
					
			}
		}
	}
}
