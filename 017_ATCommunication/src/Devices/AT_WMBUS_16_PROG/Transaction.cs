/*
 * Runs one request/response exchange for an AT_WMBUS_16_PROG device. GetResponse re-splits the
 * received bytes into frames and handles only frames not yet stored. It completes the transaction
 * with an error for NotAcknowledge, DataError or ExecError frames. A timer started in the
 * constructor completes the transaction with AckTimeout unless an Acknowledge frame stops it
 * first. A NoErrors frame becomes the response, and completion then attaches every stored frame
 * and decodes the last Data frame into the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_16_PROG;
using AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands;
using AT.Prototypes;
using Apt.Utils.Threading;

namespace AT.Communication.Devices.AT_WMBUS_16_PROG
{
	public class Transaction : TransactionBase<Protocols.AT_WMBUS_16_PROG.Frame, TransactionCompletedArgs>
	{
		/// <summary>
		/// Frames already handled, in arrival order. Its Count tells GetResponse how many parsed
		/// frames to skip on the next call, and it is copied into AllFrames on completion.
		/// </summary>
		private readonly List<Protocols.AT_WMBUS_16_PROG.Frame> _recivedFrames = new List<Protocols.AT_WMBUS_16_PROG.Frame>();

		private Timer _ackTimer;

		public Transaction(Protocols.AT_WMBUS_16_PROG.Frame request, TimeSpan timeout, TimeSpan ackTimeout, IDataSource dataSource) : base(request, timeout, dataSource)
		{
			//Zakrenem ackTimeout
			_ackTimer = new Timer();
			_ackTimer.Timeout += _ackTimer_Timeout;
			// Starts the acknowledge countdown at construction in whole milliseconds; for example,
			// 1.5 s gives Run(1500).
			_ackTimer.Run((int)ackTimeout.TotalMilliseconds);
		}

		void _ackTimer_Timeout(object sender, EventArgs e)
		{
			OnTransactionComleted(CommunicationErrors.AckTimeout);
			
		}

		protected override bool IsBufferingData
		{
			get
			{
				return true;
			}
		}

		protected override void OnDisposing()
		{
			base.OnDisposing();

			if(_ackTimer!=null)
			{
				_ackTimer.Dispose();
				// Nulling the field makes the Acknowledge check in GetResponse skip a disposed
				// timer.
				_ackTimer = null;
			}
		}

		/// <summary>
		/// Holds the most recent Data frame seen; a later Data frame replaces an earlier one.
		/// </summary>
		DataFrameCommand _dataFrameCommand = null;
		protected override void OnTransactionCompleted(TransactionCompletedArgs args)
		{
			if (args != null)
			{
				args.AllFrames = _recivedFrames != null ? _recivedFrames.ToArray() : new Protocols.AT_WMBUS_16_PROG.Frame[0];

				if(args.Request != null && args.Request.CommandData != null)
				{
					if(_dataFrameCommand != null && _dataFrameCommand.Data != null && _dataFrameCommand.Data.Any())
					{
						//dekodiram mi prispelu data v frejmu v requestu
						args.Request.CommandData.DecodeRecivedData(_dataFrameCommand.Data);
					}
				}
				
			}
			base.OnTransactionCompleted(args);
		}

		protected override Protocols.AT_WMBUS_16_PROG.Frame GetResponse(byte[] dataReceived, Protocols.AT_WMBUS_16_PROG.Frame request)
		{
			try
			{

			

			var frames = GetAllFrames(dataReceived);

			// Skip relies on dataReceived holding every byte since the start, so earlier frames
			// are parsed again but not handled twice.
			foreach (var  frame in frames.Skip(_recivedFrames.Count))
			{
				//frame has error - stop
				if(frame.HasError)
				{
					return null;
				}

				//This should not happen
				if(frame.CommandData == null)
				{
					return null;
				}

				_recivedFrames.Add(frame);


				//NotAcknowledge
				if(frame.CommandData.Type == CommandTypes.NotAcknowledge)
				{
					// Signals completion but does not return, so later frames in the same buffer
					// are still stored and checked.
					OnTransactionComleted(CommunicationErrors.NoAcknowledge);
				}

				//DataError
				if(frame.CommandData.Type == CommandTypes.DataError)
				{
					OnTransactionComleted(CommunicationErrors.DataError);
				}

				//ExecError
				if(frame.CommandData.Type == CommandTypes.ExecError)
				{
					OnTransactionComleted(CommunicationErrors.ExecutionError);
				}

				//Immutation of received Acknowledge - zastavi ackTimer
				if(frame.CommandData.Type == CommandTypes.Acknowledge && _ackTimer!=null)
				{
					_ackTimer.Stop();
				}

				//Immutation to save data commands - poznamenam si
				if (frame.CommandData.Type == CommandTypes.Data && frame.CommandData is DataFrameCommand)
				{
					_dataFrameCommand = frame.CommandData as DataFrameCommand;
				}

				//ukoncit pri uspesnom prichodu
				if(frame.CommandData.Type == CommandTypes.NoErrors)
				{
					return frame;
				}
			}
			}
			catch(Exception)
			{
			}

			return null;
		}

		private IEnumerable<Frame> GetAllFrames(byte[] dataReceived)
		{
			List<Frame> frames = new List<Frame>();

			//spredeli data do frejmov - zorezavam frejmy na konci
			Frame nextFrame;
			while (true)
			{
				nextFrame = new Frame(dataReceived);
				
				if (!nextFrame.HasError)
				{
					frames.Add(nextFrame);

					//vratim zorezane retazec
					var nextDataReceived = new byte[dataReceived.Length - nextFrame.RealFrameLength];

					if (nextDataReceived.Length == 0)
						{
							//uspesne dekodovanie - nic nezvysilo - vratam 
							return frames.ToArray();
						}

					Array.Copy(dataReceived, nextFrame.RealFrameLength, nextDataReceived, 0, nextDataReceived.Length);
					dataReceived = nextDataReceived;

				}
				else
				{
					break;
				}
			}

			// Reached when the remaining bytes do not form a valid frame. Frames parsed earlier in
			// this call are dropped, and GetResponse catches the exception and returns null.
			throw nextFrame.Exception;
		}

		private void OnTransactionComleted(CommunicationErrors error)
		{
			OnTransactionCompleted(new TransactionCompletedArgs {Canceled = false, Request = Request, Timeout = false, CommunicationError = error});
		}

	}
}
