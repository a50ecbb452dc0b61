/*
 * Runs request/response exchanges with an NFC-V tag. A request is written into tag blocks, block 0
 * is polled until a status bit reports a reply, and the reply blocks are read back and raised as
 * received data. An operation that finds no tag leaves its pending task recorded, and
 * RunPendingOperation replays it once a tag is back. The fields _startAddres, _nrOfBlocks,
 * _pendingTask and IsCanceled carry state between calls. TaskCompleted reports a status: 0 on
 * success, 2 on failure, 3 from BreakAllTasks and 5 for a response frame. ReadBlocks needs
 * _deviceData, which GetValidDataDevice fills.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.NfcV.Commands;
using AT.Communication.Protocols.NfcV.Exceptions;
using Apt.Utils.Conversion;
using AT.Prototypes;
using AT.Communication.Protocols.NfcV;

namespace AT.Platforms.Communication.Devices.NfcV
{
	public abstract class NfcVDataSourceBase: INfcVDataSource
	{
		private readonly NfcVManager _nfcManager;
		public readonly object NfcAdapter;
		private object _tag;
		private DeviceData _deviceData;
		private int _startAddres;
		private int _nrOfBlocks;
		private NfcVFrame _request;

		/// <summary>
		/// The pause in milliseconds between a write and the reply read, and between status polls.
		/// </summary>
		public int ResponseScanningPeriod = 800;
		/// <summary>
		/// Used as a divisor of elapsed ticks (100 ns units) in
		/// DelayWithRefreshingConnectionWithTag, not as milliseconds.
		/// </summary>
		public int ReopenTagPeriod = 400;

		/// <summary>
		/// Start and Blocks default to -1; for ResetEeprom, Start carries the fill byte.
		/// </summary>
		protected struct WaitingTaskData
		{
			public WaitingTask Task;
			public byte[] Data;
			public int Start;
			public int Blocks;

			public WaitingTaskData(WaitingTask task, byte[] data, int start = -1, int blocks = -1)
			{
				Task = task;
				Data = data;
				Start = start;
				Blocks = blocks;
			}
		}

		protected enum WaitingTask
		{
			None,
			SendData,
			ReadEeeprom,
			ResetEeprom
		}

		private WaitingTaskData _pendingTask;

		protected NfcVDataSourceBase(object nfcAdapter, int maxBlocks, int blockSize, IDataLogger logger)
		{
			NfcAdapter = nfcAdapter;

			_nfcManager = new NfcVManager(NfcAdapter, this);

			_tag = null;

			MaxBlocks = maxBlocks;
			BlockSize = blockSize;

            DataLogger = logger;

			_pendingTask = new WaitingTaskData(WaitingTask.None, null);
		}


        public abstract NfcVDataSourceBase GetPlatformNfcVDataSource(object adapter, int maxBlocks, int blockSize, IDataLogger logger);

		private static int communicationNr = 0;

		/// <summary>
		/// The frame is kept so that RunPendingOperation can resend it and DataReceived can pair it
		/// with the response in TransactionCompleted.
		/// </summary>
		public void RunRequest(NfcVFrame frame)
		{
			_request = frame;
			IsCanceled = false;
			SendData(frame.EncodedData);
		}

		protected NfcVManager NfcManager { get { return _nfcManager; } }

		/// <summary>
		/// Get or set Uid.
		/// </summary>
		public byte[] TagId { get; protected set; }

		public object NfcTag
		{
			get { return _tag; }
			set
			{
				if (_tag == null && value == null)
					return;
				if (_tag != null && value != null && _tag.Equals(value))
					return;

				_tag = value;
			}
		}

		public bool IsTagAvailable
		{
			get { return this.NfcTag != null; }
		}


		public byte[] ReceivedBytes { get; set; }

		public int MaxBlocks { get; set; }
		public int BlockSize { get; set; }

		public IDataLogger DataLogger { get; protected set; }

		public abstract bool IsOpen { get; }

		public abstract void Open();


		public abstract void Close();

		public void WriteBlocksTask(byte[] dataToWrite, int addr)
		{
			var blocks = dataToWrite.Length / BlockSize + 1;
			WriteBlocks(dataToWrite, addr, blocks, true);
			// Reports status 0 only when the write returns normally; exceptions skip the report
			// and go to the caller.
			TaskCompleted(this, 0);
		}

		protected bool IsCanceled;

		public void BreakAllTasks()
		{
			IsCanceled = true;
			_pendingTask = new WaitingTaskData(WaitingTask.None, null);
			OnTaskCompleted?.Invoke(this, 3);
		}

		public byte[] ReadBlocks(int addr, int blocks, bool emitEvents)
		{
			if (NfcManager == null)
				throw new Exception("NfcManager is not set");

			ReceivedBytes = null;

			var addrBytes = Helper.ConvertIntTo2BytesHexaFormat(addr);
			var blocksBytes = Helper.ConvertIntTo2BytesHexaFormat(blocks);

			Open();

			CommandTaskBase command;

			// Single-block reads are used when the tag lacks multi-block reads or only one block
			// is wanted. Under 32 blocks the command takes only the low count byte, and 32 or more
			// blocks use both bytes.
			if (!_deviceData.IsMultipleReadSupported() || blocks <= 1)
				command = new SendSeveralReadSingleBlockCommandsNbBlocks(this, addrBytes, blocksBytes, _deviceData);
			else
			{
				if (blocks < 32)
				{
					command = new SendReadMultipleBlockCommandCustom(this, addrBytes, blocksBytes[1], _deviceData);
				}
				else
				{
					command = new SendReadMultipleBlockCommandCustom2(this, addrBytes, blocksBytes, _deviceData);
				}
			}

			var buffer = command.Run();

			// A first byte of 0 marks success. The blocks come back as hex text, which is
			// converted to bytes block by block; any other result leaves ReceivedBytes null.
			if (buffer != null && buffer.Length > 1 && buffer[0] == 0)
			{
				var bytes = new List<byte>();
				var asciiBlocks = Helper.BuildArrayValueBlocks(buffer, blocks);

				for (int i = 0; i < blocks; i++)
					bytes.AddRange(Helper.ConvertStringToHexBytesArray(asciiBlocks[i]));

				ReceivedBytes = bytes.ToArray();
			}

			// This runs even when the read failed, so DataReceived logs "null" and raises no
			// events.
			if (emitEvents)
				DataReceived(ReceivedBytes);

			return ReceivedBytes;

		}

		public void WriteBlocks(byte[] dataToWrite, int addr, int blocks, bool emitEvents)
		{
			if (NfcManager == null)
				throw new Exception("NfcManager is not set");

			if (IsCanceled)
				return;

			var addrBytes = Helper.ConvertIntTo2BytesHexaFormat(addr);


			// Pads the local copy up to a whole block, e.g. 10 bytes with BlockSize 4 become
			// 10/4*4+4 = 12. The caller's array is left unchanged.
			if (dataToWrite.Length % BlockSize != 0)
				Array.Resize(ref dataToWrite, dataToWrite.Length / BlockSize * BlockSize + BlockSize);

			{
				long retry = 0;
				byte[] buffer = null;
				CommandTaskBase command = null;
				// At most two attempts (retry 0 and 1); another attempt happens only when there is
				// no reply or the status byte is 1.
				while ((buffer == null || buffer[0] == 1) && retry <= 1 && !IsCanceled)
				{
					CommandTaskBase newCommand;

					if (dataToWrite.Length <= BlockSize)
						newCommand = new SendWriteSingleBlockCommand(this, addrBytes, dataToWrite, _deviceData);
					else
						newCommand = new SendWriteMultipleBlockCommand(this, addrBytes, dataToWrite, _deviceData);

					command = newCommand;
					buffer = command.Run();
					retry++;
				}

				if (IsCanceled)
					return;

				// Any nonzero status after the attempts, or no reply at all, is thrown as a wrong
				// tag response.
				if (buffer == null || buffer[0] != 0)
					throw new WrongTagResponseException(buffer == null ? "null" : BitConverter.ToString(buffer));


				// Logs the frame of the last attempt, the one that succeeded.
				if (this.DataLogger != null)
					this.DataLogger.WriteLine(string.Format("DS: {0}", BitConverter.ToString(command.CommandFrame)));

				if (emitEvents)
					this.OnDataSent?.Invoke(this, command.CommandFrame);
			}

		}

		/// <summary>
		/// Get device data from tag.
		/// </summary>
		public void GetValidDataDevice()
		{
			{
				if (_deviceData == null)
					_deviceData = new DeviceData();

				// The command fills _deviceData through the ref argument.
				SendGetSystemInfoCommandCustom command = new SendGetSystemInfoCommandCustom(this, ref _deviceData);

				int tryTimes = 0;
				do
				{
					try
					{
						var buffer = command.Run();
						// Up to three attempts; if all three decodes fail, the method returns
						// without an error.
						if (command.DecodeGetSystemInfoResponse(buffer))
							break;
					}
					catch (Exception)
					{
						// Every failure from the command is reported as the tag having gone away,
						// which callers treat as "wait for tag".
						throw new TagAwayException();
					}

					tryTimes++;
				} while (tryTimes < 3);
			}


		}

		public void BeginRead()
		{
			if (NfcManager == null)
				throw new Exception("NfcManager is not set");


			if (IsCanceled)
				return;

			if (_nrOfBlocks == 0)
				_nrOfBlocks = 1;

			ReceivedBytes = null;
			try
			{
				// jeśli nie przekazano liczby bloków to wczytuj je z urządzenia
				if (_startAddres == 0 && _nrOfBlocks == 1)
				{
					var response = WaitForDeviceResponse();
					if (response == 0)
					{
						if (!IsCanceled)
							TaskCompleted(this, 2);
						return;
					}

					// For example, status byte 2 = 10 gives response 13, so (13+3)/4+1 = 5 blocks.
					// The divisor 4 is fixed and does not follow BlockSize.
					_nrOfBlocks = (response + 3) / 4 + 1;
				}

				byte[] response1 = null;
				// Runs at most two attempts, as WriteBlocks does; a tag that still fails aborts the
				// task.
				var numberOfRetries = 0;
				// The post-increment lets attempts 0 and 1 through, matching the two attempts in
				// WriteBlocks.
				while (response1 == null && numberOfRetries++ <= 1 && !IsCanceled)
				{
					response1 = ReadBlocks(0, _nrOfBlocks, true);
				}
				if (response1 == null && !IsCanceled)
					throw new WrongTagResponseException("null");

				TaskCompleted(this, 0);

			}
			catch (Exception e)
			{
				// A missing tag goes up to SendData, which switches to waiting for the tag; other
				// errors are reported here with status 2.
				if (e is TagAwayException)
					throw;
				else
				{
					ExceptionThrown(e);
					TaskCompleted(this, 2);
				}
			}
		}

		public bool SendData(byte[] dataToSend)
		{
			if (_pendingTask.Task != WaitingTask.None)
			{
				var lastTask = _pendingTask.Task;
			}

			// Recorded before anything can fail, so that if the tag is missing,
			// RunPendingOperation can replay the request.
			_pendingTask = new WaitingTaskData(WaitingTask.SendData, dataToSend, _startAddres, _nrOfBlocks);
			if (NfcManager == null)
				throw new Exception("NfcManager is not set");


			try
			{
				if (NfcTag == null)
					throw new TagAwayException();

				WriteBlocks(dataToSend, _startAddres, _nrOfBlocks, true);

				// Waits for the device to act on the written request before the first poll.
				DelayWithRefreshingConnectionWithTag(this.ResponseScanningPeriod);

				BeginRead();

				return true;
			}
			catch (Exception e)
			{

				if (e is TagAwayException)
				{
					// wait for tag
					SetWaitingForTag(true);
				}
				else
				{
					ExceptionThrown(e);
					TaskCompleted(this, 2);
				}
			}

			return false;
		}

		protected void DelayWithRefreshingConnectionWithTag(int ms)
		{
			var timeStart = DateTime.Now.Ticks;
			// One millisecond is 10,000 ticks, so 800 ms ends 8,000,000 ticks after the start.
			var timeStop = timeStart + ms * 10000L;
			long currentTimeStop;
			do
			{
				var currentTimeStart = DateTime.Now.Ticks;

				var currentTimeSpan = currentTimeStart - timeStart;

				// Open runs only on iterations where the elapsed tick count is an exact multiple
				// of ReopenTagPeriod. The loop spins the thread for the whole wait.
				if (currentTimeSpan % this.ReopenTagPeriod == 0)
				{
					Open();
				}
				currentTimeStop = DateTime.Now.Ticks;
			} while (currentTimeStop < timeStop);
		}

		public byte[] ReadAllBlocks()
		{
			_startAddres = 0;
			_nrOfBlocks = MaxBlocks;
			ReceivedBytes = null;
			// Recorded first so that a missing tag leaves the full read to be replayed.
			_pendingTask = new WaitingTaskData(WaitingTask.ReadEeeprom, null, _startAddres, _nrOfBlocks);
			try
			{
				ReceivedBytes = ReadBlocks(0, _nrOfBlocks, true);
				TaskCompleted(this, 0);

			}
			catch (Exception e)
			{
				if (e is TagAwayException)
				{
					SetWaitingForTag(true);
					// wait for tag
				}
				else
				{
					TaskCompleted(this, 2);
					ExceptionThrown(e);
				}
			}
			return ReceivedBytes;
		}

		public event DataReceivedEventHandler OnDataReceived;
		public event DataSentEventHandler OnDataSent;
		public event DataSourceExceptionEventHandler OnException;
		public event AT.Prototypes.EventHandler<byte> OnTaskCompleted;
		public event AT.Prototypes.EventHandler<TransactionCompletedArgsNfcV> TransactionCompleted;
		public event Action<object, bool> InWaitingLoop;
		public event Action<object, bool> InWaitingForTagLoop;

		private int WaitForDeviceResponse()
		{
			bool waiting = false;
			bool error = false;

			byte[] res = null;

			if (IsCanceled)
				return 0;

			SetWaitingLoop(true);
			while (waiting == false && !IsCanceled)
			{
				// Polls block 0 without raising events. Bit 0x02 of its first byte ends the loop,
				// and a failed read returns 0 at once.
				res = ReadBlocks(0, 1, false);
				if (res == null)
					return 0;
				waiting = (res[0] & 0x02) == 0x02;
				error = (res[0] & 0x04) == 0x04;
				DelayWithRefreshingConnectionWithTag(ResponseScanningPeriod);
			}
			SetWaitingLoop(false);

			// Returns byte 2 of the last status block plus 3, which BeginRead turns into a block
			// count.
			return res[2] + 3;
		}

		private void SetWaitingLoop(bool isWaiting) => InWaitingLoop?.Invoke(this, isWaiting);

		private void SetWaitingForTag(bool isWaiting) => InWaitingForTagLoop?.Invoke(this, isWaiting);

		public abstract void SetNfcVTag(object tagFromIntent);

		private void DataReceived(byte[] datareceived)
		{
			try
			{
				if (this.DataLogger != null)
					this.DataLogger.WriteLine(string.Format("DR: {0}", datareceived != null ? BitConverter.ToString(datareceived) : "null"));

				if (datareceived == null)
					return;

				// Exceptions from frame parsing or from any subscriber are caught and dropped, so
				// they never reach ReadBlocks.
				var responseFrame = new NfcVFrame(datareceived);
				
				if(responseFrame.IsResponse)
					TaskCompleted(this,5);
				
				this.OnDataReceived?.Invoke(this, datareceived);

				TransactionCompleted?.Invoke(this, new TransactionCompletedArgsNfcV() { Request = this._request, Response = responseFrame });
			}
			catch (Exception)
			{ }
		}

		private void TaskCompleted(object sender, byte status)
		{
			// Clearing the count sends the next BeginRead without a count back to status polling.
			_nrOfBlocks = 0;

			_pendingTask = new WaitingTaskData(WaitingTask.None, null);
			OnTaskCompleted?.Invoke(this, status);
		}

		/// <summary>
		/// Gets or sets the error.
		/// </summary>
		/// <value>The error.</value>
		public Exception Error { get; protected set; }

		protected void ExceptionThrown(Exception e)
		{
			Error = e;

			if (this.DataLogger != null)
				this.DataLogger.WriteLine(e.Message);

			OnException?.Invoke(e);
		}

		public abstract byte[] RunCommand(byte[] data, int retry);

		public bool IsAnyPending => _pendingTask.Task != WaitingTask.None;

		/// <summary>
		/// Clears the waiting-for-tag state first. A pending SendData resends the stored request
		/// frame, and ResetEeprom reuses Start as the fill byte.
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
					RunRequest(_request);
					break;       
				case WaitingTask.ResetEeprom:
					ResetEeprom((byte)_pendingTask.Start);
					break;
			}

		}

		public void ResetEeprom(byte fill=0)
		{
			IsCanceled = false;
			var data = new byte[320];
			// Builds 320 bytes of the fill value, which WriteBlocks sends to the tag from address
			// 0.
			data.Fill(0, data.Length, fill);

			_pendingTask = new WaitingTaskData(WaitingTask.ResetEeprom, null, fill);
			try
			{
				WriteBlocksTask(data, 0);
			}
			catch (Exception e)
			{
				if (e is TagAwayException)
				{
					SetWaitingForTag(true);
					// wait for tag
				}
				else
				{
					// Errors other than a missing tag are reported without a TaskCompleted status.
					ExceptionThrown(e);
				}
			}
		}

		private bool _disposed;

		public void Dispose()
		{
			// A second call does nothing; the first clears the tag, so IsTagAvailable then reads
			// false.
			if (_disposed)
				return;

			_disposed = true;
			NfcTag = null;
		}

		public bool DtrEnable { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
		public bool RtsEnable { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
		public int WriteTimeout { get; set; }
	}
}
