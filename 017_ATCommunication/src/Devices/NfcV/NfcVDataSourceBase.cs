/*
 * Base for NFC-V tag data sources that exchange data with a device through tag memory blocks;
 * platform subclasses supply opening, closing, raw commands and tag assignment. SendData writes
 * the request into tag blocks, waits while refreshing the connection, then BeginRead polls block 0
 * until the device signals a reply and reads enough blocks to cover it. Each operation stores
 * itself in _pendingTask before starting, so when the tag is missing InWaitingForTagLoop is raised
 * and RunPendingOperation can later replay it with the same data, start and block count.
 * GetValidDataDevice must run before any block read or write, since those use the device data it
 * fills; BreakAllTasks sets IsCanceled, which the loops check.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.NfcV;
using AT.Communication.Protocols.NfcV.Commands;
using AT.Communication.Protocols.NfcV.Exceptions;
using AT.Prototypes;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using Apt.Utils.Conversion;
using EventHandler = AT.Prototypes.EventHandler<byte>;

namespace AT.Communication.Devices.NfcV
{
	public abstract class NfcVDataSourceBase : INfcVDataSource
	{
		private readonly NfcVManager _nfcManager;
		public readonly object NfcAdapter; 
		private object _tag;
		private DeviceData _deviceData;
		/// <summary>
		/// Start block and block count shared by SendData, BeginRead and the pending-task replay;
		/// TaskCompleted resets the count to 0.
		/// </summary>
		private int _startAddres;
		private int _nrOfBlocks;
		/// <summary>
		/// Set by BreakAllTasks and cleared in RunRequest; while true, writes, reads and replays
		/// return early.
		/// </summary>
		protected bool IsCanceled;
		/// <summary>
		/// Kept only to pair with the response in TransactionCompleted.
		/// </summary>
		private NfcVFrame _request;

		private WaitingTaskData _pendingTask;

		/// <summary>
		/// Milliseconds waited after writing and between polls of the device's reply.
		/// </summary>
		public int ResponseScanningPeriod = 800;
		public int ReopenTagPeriod = 400;

		protected NfcVDataSourceBase(object nfcAdapter, int maxBlocks, int blockSize, IDataLogger logger)
		{
			NfcAdapter = nfcAdapter;
			_nfcManager = new NfcVManager(NfcAdapter, this);
			_tag = null;
			MaxBlocks = maxBlocks;
			BlockSize = blockSize;
		    DataLogger = logger;
			// Starts with no task, so IsAnyPending is false.
			_pendingTask = new WaitingTaskData(WaitingTask.None, null);
		}

		public abstract NfcVDataSourceBase GetPlatformNfcVDataSource(object adapter, int maxBlocks, int blockSize, IDataLogger logger);

		public abstract bool IsOpen { get; }
		public abstract void Open();
		public abstract void Close();

		public abstract byte[] RunCommand(byte[] data, int retry);

		public abstract void SetNfcVTag(object tagFromIntent);

		public event DataReceivedEventHandler OnDataReceived;
		public event DataSentEventHandler OnDataSent;
		public event DataSourceExceptionEventHandler OnException;
		public event EventHandler OnTaskCompleted;
		public event AT.Prototypes.EventHandler<TransactionCompletedArgsNfcV> TransactionCompleted;
		public event Action<object, bool> InWaitingLoop;
		public event Action<object, bool> InWaitingForTagLoop;

		protected NfcVManager NfcManager => _nfcManager;

		public byte[] TagId { get; protected set; }

		public object NfcTag
		{
			get { return _tag; }
			// Assigns only when the tag changes by Equals; setting the same or an equal tag does
			// nothing.
			set
			{
				if (_tag == null && value == null)
					return;

				if((_tag != null && value != null) && _tag.Equals(value))
					return;

				_tag = value;
			}
		}

		public bool IsTagAvailable => NfcTag != null;

		public byte[] ReceivedBytes { get; set; }

		public int MaxBlocks { get; set; }

		public int BlockSize { get; set; }

		public IDataLogger DataLogger { get; protected set; }

		public Exception Error { get; protected set;}

        public void RunRequest(NfcVFrame frame)
        {
            // Saved so TransactionCompleted can report the request together with the decoded
            // response.
            _request = frame;
            // Clears an earlier BreakAllTasks so this send is not skipped.
            IsCanceled = false;
            SendData(frame.EncodedData);
        }

        public void WriteBlocksTask(byte[] dataToWrite, int addr)
		{
			var nrOfBlocks = (dataToWrite.Length/BlockSize) + 1;
			WriteBlocks(dataToWrite, addr, nrOfBlocks, true);
			// Completion is raised only if WriteBlocks returns; its exceptions go to the caller.
			TaskCompleted(this, (byte) InternalTransactionStatus.Completed);
		}

		public void BreakAllTasks()
		{
			// Loops in WriteBlocks, BeginRead and WaitForDeviceResponse check this flag and stop;
			// the pending task is dropped so nothing is replayed.
			IsCanceled = true;
			_pendingTask = new WaitingTaskData(WaitingTask.None, null);

			OnTaskCompleted?.Invoke(this, (byte)InternalTransactionStatus.Canceled);
		}

		public byte[] ReadBlocks(int addr, int blocks, bool emitEvents)
		{
			if(NfcManager == null)
				throw new Exception("NfcManager is not set");

			ReceivedBytes = null;
		    var countAddressToByte = Helper.ConvertIntTo2BytesHexaFormat(addr);
		    var nrOfBlocksToByte = Helper.ConvertIntTo2BytesHexaFormat(blocks);

			Open();

			CommandTaskBase task;
			// The multiple-block read is used only when _deviceData reports support and more than
			// one block is asked for; below 32 blocks only the second byte of the two-byte count
			// is sent, from 32 up both bytes, otherwise single-block reads are issued one by one.
			if (_deviceData.IsMultipleReadSupported() && blocks > 1)
			{
                if (blocks < 32)
                {
                    task = new SendReadMultipleBlockCommandCustom(this, countAddressToByte, nrOfBlocksToByte[1], _deviceData);
                }
                else
                {
                    task = new SendReadMultipleBlockCommandCustom2(this, countAddressToByte, nrOfBlocksToByte, _deviceData);
                }
			}
			else
			{
				task = new SendSeveralReadSingleBlockCommandsNbBlocks(this, countAddressToByte, nrOfBlocksToByte, _deviceData);
			}

            var responce = task.Run();

			// A reply counts only if it has more than a status byte and that status byte is 0;
			// otherwise ReceivedBytes stays null.
			if (responce!=null && responce.Length>1 && responce[0]==0)
			{
                var response = new List<byte>();
			    // The helper splits the reply into one string per block, which are turned back
			    // into bytes and joined.
			    var splitStrings = Helper.BuildArrayValueBlocks(responce, blocks);
				for (int i = 0; i < blocks; i++)
				{
					var currentBlock = Helper.ConvertStringToHexBytesArray(splitStrings[i]);
					response.AddRange(currentBlock);
				}

				ReceivedBytes = response.ToArray();
			}

		    // With emitEvents a failed read is only logged as null; DataReceived raises no events
		    // for it, and WaitForDeviceResponse passes false to keep its polls silent.
		    if (emitEvents)
			    DataReceived(ReceivedBytes);

			return ReceivedBytes;
		}

		public void WriteBlocks(byte[] dataToWrite, int addr, int blocks, bool emitEvents)
		{
			if(NfcManager == null)
				throw new Exception("NfcManager is not set");

			// A canceled task writes nothing and raises no event.
			if (IsCanceled)
				return;

			var countAddressToByte = Helper.ConvertIntTo2BytesHexaFormat(addr);

		    if (dataToWrite.Length % BlockSize != 0)
		    {
		        // Pads with zeros to a whole number of blocks; the caller's array is left as is.
		        // Example: BlockSize 4 and 10 bytes gives (10 / 4) * 4 + 4 = 12.
		        Array.Resize(ref dataToWrite, ((dataToWrite.Length/BlockSize)*BlockSize)+BlockSize);
		    }

            var numberOfRetries = 0L;
            byte[] rez = null;
		    CommandTaskBase task = null;
            // Repeats while there is no reply or the status byte is 0x01, for at most two runs,
            // and stops on cancel.
            while ((rez==null || rez[0] == 0x01) && (numberOfRetries <= 1 && !IsCanceled))
            {
                // Data of one block or less uses the single-block write, anything longer the
                // multiple-block write.
                task = dataToWrite.Length <= BlockSize ? new SendWriteSingleBlockCommand(this, countAddressToByte, dataToWrite, _deviceData) : (CommandTaskBase) new SendWriteMultipleBlockCommand(this, countAddressToByte, dataToWrite, _deviceData);
                rez = task.Run();
                numberOfRetries++;
            }
		    if (IsCanceled)
                return;

			// After the retries, any reply other than status 0x00 is an error carrying the reply
			// bytes.
			if(rez == null || rez[0] != 0x00)
				throw new WrongTagResponseException(rez == null ? "null" : BitConverter.ToString(rez));

			DataLogger?.WriteLine($"DS: {BitConverter.ToString(task.CommandFrame)}");

			if (emitEvents)
				OnDataSent?.Invoke(this, task.CommandFrame);
		}

		public void GetValidDataDevice()
		{
			if(_deviceData == null)
				_deviceData = new DeviceData();

		    // _deviceData is passed by reference so the task can fill it.
		    var task = new SendGetSystemInfoCommandCustom(this, ref _deviceData);
		    var connectTries = 0;
		    // Up to three tries; a reply that decodes ends the loop, and if none does the method
		    // returns without error.
		    do
		    {
		        try
		        {
		            var rez = task.Run();
		            if (task.DecodeGetSystemInfoResponse(rez))
		                break;
		        }
		        catch (Exception)
		        {
		            // Any failure of the command or its decoding is treated as the tag having
		            // left.
		            throw new TagAwayException();
		        }
                
		        connectTries++;
		    } while (connectTries < 3);
		}

		public void BeginRead()
		{
			if(NfcManager == null)
				throw new Exception("NfcManager is not set");

			if (IsCanceled)
				return;

			// After TaskCompleted resets the count to 0 it becomes 1 here, which selects the path
			// that first waits for the reply length.
			if(_nrOfBlocks == 0)
				_nrOfBlocks = 1;

			ReceivedBytes = null;
		
			try
			{
				if (_startAddres == 0 && _nrOfBlocks == 1)
				{
                    // wait until tag responds
				    var lenInBytes = WaitForDeviceResponse();
					// 0 means canceled or a failed poll, and the method returns without raising
					// completion; otherwise the length sets the count below, e.g. 10 bytes gives
					// (10 + 3) / 4 + 1 = 4 blocks.
					if (lenInBytes == 0)
						return;
					// calculate nr of blocks
					_nrOfBlocks = (lenInBytes + 3)/4 + 1;
				}

				// read untill no error
				byte[] responce = null;
				// Runs at most two attempts, as WriteBlocks does; a tag that still fails aborts the
				// task.
				var numberOfRetries = 0;
				while (responce == null  && numberOfRetries++ <= 1 && !IsCanceled)
				{
                    responce = ReadBlocks(0, _nrOfBlocks, true);
				}
				// A cancel during reading ends quietly; otherwise two empty reads count as a wrong
				// tag reply.
				if (responce == null && !IsCanceled)
					throw new WrongTagResponseException("null");
                TaskCompleted(this, (byte) InternalTransactionStatus.Completed);
            }
			catch (Exception e)
			{
				// rethrow if the tag was disconnected
				if(e is TagAwayException)
					throw;

				// Other errors are reported and the task is aborted, which also clears the pending
				// task.
				ExceptionThrown(e);
                TaskCompleted(this, (byte)InternalTransactionStatus.Aborted);
			}
		}

		public bool SendData(byte[] dataToSend)
		{
			// Recorded before anything can fail, so a missing tag leaves the task ready for
			// replay.
			_pendingTask = new WaitingTaskData(WaitingTask.SendData, dataToSend, _startAddres, _nrOfBlocks);

			if(NfcManager == null)
				throw new Exception("NfcManager is not set");

			try
			{
				// A missing tag goes to the same handling as a tag lost during the transfer.
				if (NfcTag == null)
					throw new TagAwayException();

				WriteBlocks(dataToSend, _startAddres, _nrOfBlocks, true);

				// Gives the device time to answer before polling starts; Open is called during the
				// wait.
				DelayWithRefreshingConnectionWithTag(ResponseScanningPeriod);

				// BeginRead rethrows TagAwayException, which is caught below like a write failure.
				BeginRead();
				return true;
			}
			catch (Exception e)
			{
				// The pending task is kept here, so RunPendingOperation can resend it.
				if(e is TagAwayException)
					SetWaitingForTag(true);
				else
				{
					ExceptionThrown(e);
					TaskCompleted(this, (byte)InternalTransactionStatus.Aborted);
				}
			}

			// false means the exchange did not finish now; it was aborted or is waiting for the
			// tag.
			return false;
		}

		/// <summary>
		/// Sleep with ms interval period and reconect with tag  " ReopenTagPeriod"
		/// </summary>
		/// <param name="ms"></param>
		protected void DelayWithRefreshingConnectionWithTag(int ms)
		{
            // Busy-waits without sleeping until ms milliseconds have passed; Open is called
            // whenever the elapsed tick count is an exact multiple of ReopenTagPeriod.
            var startTicks = DateTime.Now.Ticks;
			var endTicks = startTicks + ms * TimeSpan.TicksPerMillisecond;
			do
			{
                var currentTicks = DateTime.Now.Ticks;
                if ((currentTicks - startTicks)%ReopenTagPeriod == 0)
				{
					Open();
				}
			} while (DateTime.Now.Ticks < endTicks);
		}

		public byte[] ReadAllBlocks()
		{
			// Sets the shared start and count so a replay reads MaxBlocks from block 0.
			_startAddres = 0;
			_nrOfBlocks = MaxBlocks;
			ReceivedBytes = null;

			_pendingTask = new WaitingTaskData(WaitingTask.ReadEeeprom, null, _startAddres, _nrOfBlocks);

			try
			{
				ReceivedBytes = ReadBlocks(0, _nrOfBlocks, true);
                TaskCompleted(this, (byte) InternalTransactionStatus.Completed);
            }
			catch (Exception e)
			{
				// On tag loss the ReadEeeprom task stays pending for replay and ReceivedBytes
				// stays null.
				if(e is TagAwayException)
					SetWaitingForTag(true);
				else
				{
					TaskCompleted(this, (byte)InternalTransactionStatus.Aborted);
					ExceptionThrown(e);
				}
			}

			return ReceivedBytes;
		}

		public void ResetEeprom(byte fill = 0x00)
		{
			const int se95Length = 320;
			var data = new byte[se95Length];
			data.Fill(0, data.Length, fill);

			// The fill byte is kept in Start so RunPendingOperation can pass it back.
			_pendingTask = new WaitingTaskData(WaitingTask.ResetEeprom, null, fill);

			try
			{
				// Completion is raised inside WriteBlocksTask; errors caught here do not raise
				// Aborted.
				WriteBlocksTask(data, 0);
			}
			catch (Exception e)
			{
				if(e is TagAwayException)
					SetWaitingForTag(true);
				else
					ExceptionThrown(e);
			}
		}

        /// <summary>
        /// Polls block 0 until bit 0x02 of its first byte is set, then returns byte 2 plus 3 as the
        /// reply length; e.g. 7 gives 10. Returns 0 if canceled before starting or if a poll read
        /// fails.
        /// </summary>
        private int WaitForDeviceResponse()
		{
			var success = false;
			var errorInResponse = false;
			byte[] response = null;

		    if (IsCanceled) return 0;

		    SetWaitingLoop(true);
			while (!success && !IsCanceled)
			{
				response = ReadBlocks(0, 1, false);
				if (response == null)
				{
					return 0;
				}

				success = (response[0] & 0x02) == 0x02;
				errorInResponse = (response[0] & 0x04) == 0x04;

				// Waits between polls, also after the poll that succeeds.
				DelayWithRefreshingConnectionWithTag(ResponseScanningPeriod);
			}
			SetWaitingLoop(false);
			return response[2] + 3;
		}

		private void SetWaitingLoop(bool isWaiting)
		{
			InWaitingLoop?.Invoke(this, isWaiting);
		}
		private void SetWaitingForTag(bool isWaiting)
		{
			InWaitingForTagLoop?.Invoke(this, isWaiting);
		}

		/// <summary>
		/// Logs the data, raises Receiving when it parses as a response, then OnDataReceived and
		/// TransactionCompleted with the saved request; any exception, including one from a
		/// handler, is caught and dropped.
		/// </summary>
		private void DataReceived(byte[] datareceived)
		{
			try
			{
			    DataLogger?.WriteLine($"DR: {(datareceived != null ? BitConverter.ToString(datareceived) : "null")}");

				if (datareceived == null) return;
				var testFrame = new NfcVFrame(datareceived);
			    if (testFrame.IsResponse)
			    {
			        TaskCompleted(this, (byte)InternalTransactionStatus.Receiving);
			    }
                
			    OnDataReceived?.Invoke(this, datareceived);

			    if (TransactionCompleted != null)
			        TransactionCompleted(this, new TransactionCompletedArgsNfcV() { Request = _request, Response = testFrame });
			}
            catch (Exception)
            {
            }
        }

		private void TaskCompleted(object sender, byte status)
		{
			// Resetting the count makes the next BeginRead wait for the reply length again;
			// clearing the pending task stops any replay.
			_nrOfBlocks = 0;
			_pendingTask = new WaitingTaskData(WaitingTask.None, null);

			OnTaskCompleted?.Invoke(this, status);
		}

		protected void ExceptionThrown(Exception e)
		{
			// Only stores, logs and raises the error; callers end the task themselves.
			Error = e;
			DataLogger?.WriteLine(e.Message);
			OnException?.Invoke(e);
		}

		protected enum WaitingTask
		{
			None,
			SendData,
			ReadEeeprom,
			ResetEeprom
		}

		public bool IsAnyPending => _pendingTask.Task != WaitingTask.None;

		/// <summary>
		/// Clears the waiting-for-tag state, then reruns the stored task unless canceled; None does
		/// nothing.
		/// </summary>
		protected void RunPendingOperation()
		{
			SetWaitingForTag(false);

			if (IsCanceled)
				return;

			switch (_pendingTask.Task)
			{
				case WaitingTask.None:
					break;
				case WaitingTask.ReadEeeprom:
					ReadAllBlocks();
					break;
				case WaitingTask.SendData:
					// Replays the data, start and block count stored in _pendingTask.
					_startAddres = _pendingTask.Start;
					_nrOfBlocks = _pendingTask.Blocks;
					SendData(_pendingTask.Data);
					break;
				case WaitingTask.ResetEeprom:
					ResetEeprom((byte)_pendingTask.Start);
					break;
			}
		}

		protected struct WaitingTaskData
		{
			public WaitingTask Task;
			public byte[] Data;
			public int Start;
			public int Blocks;

			/// <summary>
			/// Start and Blocks default to -1 when unused; ResetEeprom stores its fill byte in
			/// Start.
			/// </summary>
			public WaitingTaskData(WaitingTask task, byte[] data, int start = -1, int blocks = -1)
			{
				Task = task;
				Data = data;
				Start = start;
				Blocks = blocks;
			}
		}

		#region Dispose

		private bool _disposed;

		/// <summary>
		/// Repeated calls do nothing; only the tag reference is cleared.
		/// </summary>
		public void Dispose()
		{
			if(_disposed)
				return;

			_disposed = true;
			NfcTag = null;
		}

		#endregion

	    #region Ignored/Unused properties
	    public bool DtrEnable
	    {
	        get { throw new NotImplementedException(); }
	        set { throw new NotImplementedException(); }
	    }

	    public bool RtsEnable
	    {
	        get { throw new NotImplementedException(); }
	        set { throw new NotImplementedException(); }
	    }

	    public int WriteTimeout { get; set; }
	    #endregion
	}
}
