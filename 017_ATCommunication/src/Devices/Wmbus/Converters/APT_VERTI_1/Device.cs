/*
 * Drives a device over the APT_VERTI_1 protocol. Bytes from the data source are assembled into
 * frames by a Net0 reader, and each frame is parsed on a thread-pool task and routed to sniffer
 * listeners, pending transactions or a local mirror of the device's task list. In that mirror,
 * tasks for the same device address form a chain linked by previous and next ids, and an index
 * maps the address hash to the chain head. Adding tasks is serialized because each new task is
 * linked after the chain tail known when it is created, so the previous add must be recorded
 * first. AddTasksAndWaitForResults wraps this into one procedure: it sends a sniffer control with
 * the DeviceHandoff flag, adds the tasks, then waits until each has a status report or a failed
 * add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Checksum;
using AT.Communication.Protocols.APT_VERTI_1;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Na1BootloaderCommands;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Net0;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Registers;
using AT.Conversion;
using AT.Prototypes;
using System.Threading;
using System.Threading.Tasks;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using AT.Models.Devices;
using Frame = AT.Communication.Protocols.APT_VERTI_1.Frame;
using Task = AT.Communication.Protocols.APT_VERTI_1.Structs.Task;
using TaskStatus = AT.Communication.Protocols.APT_VERTI_1.Structs.TaskStatus;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1
{
  /// <summary>
  /// Its state is guarded by locking the two dictionaries and the countdown list themselves; where
  /// two locks nest, _taskList is taken before _taskIndex.
  /// </summary>
  public class Device : CommunicationDeviceBase<Frame, CommandBase, TransactionBase<Frame, TransactionCompletedArgs<Frame>>, TransactionCompletedArgs<Frame>>
  {
    /// <summary>
    /// Sentinel id meaning no previous or next task in a chain; GetPreviousTaskId also returns it
    /// when a device has no chain yet.
    /// </summary>
    private const int NoTaskId = 0xFFFF;

    /// <summary>
    /// Splits the incoming byte stream into raw frames; it is set to null on dispose, which is why
    /// DataSource_OnDataReceived uses a null check.
    /// </summary>
    private ReaderNew _net0Reader;
    /// <summary>
    /// Raised once for each completed TaskListAdd transaction, whether it succeeded or not; the
    /// batch TaskListAdd subscribes a one-shot handler per task to pace its sends.
    /// </summary>
    private event Action _taskAdded;

    /// <summary>
    /// Raised for sniffer results and Na1 programming progress frames.
    /// </summary>
    public event AT.Prototypes.EventHandler<Frame> SnifferFrameReceived;
    /// <summary>
    /// Raised only for task status reports that no active transaction claimed, after the mirror was
    /// updated.
    /// </summary>
    public event AT.Prototypes.EventHandler<Frame> TaskCompleted;

    public override byte Hw
    {
      get
      {
        throw new NotImplementedException();
      }
    }

    public override byte Sw
    {
      get
      {
        throw new NotImplementedException();
      }

      set
      {
        throw new NotImplementedException();
      }
    }

    public override Types Type
    {
      get
      {
        return Types.Na1;
      }
    }

    /// <summary>
    /// Set only after a successful SnifferControl transaction, from its ReportingEnabled flag.
    /// </summary>
    public bool SnifferModeIsOn { get; private set; }

    /// <summary>
    /// Returns a copy taken under the lock, so callers can enumerate it while incoming frames keep
    /// changing the mirror.
    /// </summary>
    public Dictionary<ushort, TaskListEntry> TaskList
    {
      get
      {
        lock (_taskList)
        {
          return new Dictionary<ushort, TaskListEntry>(_taskList);
        }
      }
    }

    /// <summary>
    /// Snapshot of the chain heads: each key is an AFields hash code, turned back into an AFields
    /// and paired with the first task id for that device.
    /// </summary>
    public TaskIndexEntry[] TaskIndex
    {
      get
      {
        lock (_taskIndex)
        {
          return _taskIndex.Select(entry => new TaskIndexEntry(new AFields(entry.Key), entry.Value)).ToArray();
        }
      }
    }

    /// <summary>
    /// Maps AFields.GetHashCode() of a device filter to the id of the first task in that device's
    /// chain.
    /// </summary>
    private readonly Dictionary<long, ushort> _taskIndex = new Dictionary<long, ushort>();
    /// <summary>
    /// Mirror of the device's task list keyed by task id; each entry's config holds the previous
    /// and next task ids of its chain.
    /// </summary>
    private readonly Dictionary<ushort, TaskListEntry> _taskList = new Dictionary<ushort, TaskListEntry>();
    private object _net0LockObject = new object();
    private readonly object _taskListAddLockObject = new object();
    /// <summary>
    /// Countdowns of AddTasksAndWaitForResults calls in progress, kept so TaskListClear and dispose
    /// can release their waiters; set to null on dispose.
    /// </summary>
    private List<CountdownEvent> _taskCompletedCountdowns = new List<CountdownEvent>();

    public Device(IDataSource dataSource, TimeSpan timeout)
    {
      Initialize(dataSource, timeout);
    }

    /// <summary>
    /// Wires the data path: bytes from the data source go to the Net0 reader, whose complete frames
    /// come back through _net0Reader_FrameRecived.
    /// </summary>
    private void Initialize(IDataSource dataSource, TimeSpan timeout)
    {
      base.Initialize(dataSource, timeout);

      _net0Reader = new ReaderNew();
      _net0Reader.FrameRecived += _net0Reader_FrameRecived;

      DataSource.OnDataReceived += DataSource_OnDataReceived;
    }

    /// <summary>
    /// Unlinks a task from its device chain and drops it from the mirror; unknown ids are ignored.
    /// UpdateStatus calls it while already holding the _taskList lock, which works because the lock
    /// is re-entrant.
    /// </summary>
    private void RemoveTask(ushort taskId)
    {
      lock (_taskList)
      {
        if (!_taskList.ContainsKey(taskId))
        {
          return;
        }

        TaskListEntry taskListEntry = _taskList[taskId];

        // With a successor, predecessor and successor are joined; without a known predecessor, the
        // successor takes over this task's previous id.
        if (taskListEntry.TaskConfig.NextTaskId != NoTaskId && _taskList.ContainsKey(taskListEntry.TaskConfig.NextTaskId))
        {
          TaskListEntry nextTask = _taskList[taskListEntry.TaskConfig.NextTaskId];

          if (taskListEntry.TaskConfig.PreviousTaskId != NoTaskId && _taskList.ContainsKey(taskListEntry.TaskConfig.PreviousTaskId))
          {
            TaskListEntry previousTask = _taskList[taskListEntry.TaskConfig.PreviousTaskId];

            previousTask.SetNextTaskId(taskListEntry.TaskConfig.NextTaskId);
            nextTask.SetPreviousTaskId(taskListEntry.TaskConfig.PreviousTaskId);

            // Changed entries are written back to the dictionary, which keeps the change even if
            // TaskListEntry is a value type.
            _taskList[taskListEntry.TaskConfig.NextTaskId] = nextTask;
            _taskList[taskListEntry.TaskConfig.PreviousTaskId] = previousTask;
          }
          else
          {
            nextTask.SetPreviousTaskId(taskListEntry.TaskConfig.PreviousTaskId);
            _taskList[taskListEntry.TaskConfig.NextTaskId] = nextTask;
          }

          // If this task was a chain head, the index now points to its successor; for example,
          // with chain 4→7 and head 4, removing 4 moves the index entry to 7.
          lock (_taskIndex)
          {
            if (_taskIndex.ContainsValue(taskId))
            {
              KeyValuePair<long, ushort> indexItem = _taskIndex.First(entry => entry.Value == taskId);
              _taskIndex[indexItem.Key] = taskListEntry.TaskConfig.NextTaskId;
            }
          }
        }
        else
        {
          // Without a successor the task is a chain tail, so its predecessor takes over this
          // task's next id.
          if (taskListEntry.TaskConfig.PreviousTaskId != NoTaskId && _taskList.ContainsKey(taskListEntry.TaskConfig.PreviousTaskId))
          {
            TaskListEntry previousTask = _taskList[taskListEntry.TaskConfig.PreviousTaskId];
            previousTask.SetNextTaskId(taskListEntry.TaskConfig.NextTaskId);
            _taskList[taskListEntry.TaskConfig.PreviousTaskId] = previousTask;
          }

          lock (_taskIndex)
          {
            RemoveValueFromIndex(taskId);
          }
        }

        _taskList.Remove(taskId);
      }
    }

    /// <summary>
    /// Applies a status report to the mirror, acting only on reports with EntryInUse. NkeSent,
    /// FrameAcknowledged or the DeletedByGarbageCollector code removes the task; any other report
    /// stores the status in the entry. Unknown ids are ignored.
    /// </summary>
    private void UpdateStatus(ushort taskId, TaskStatus taskStatus)
    {
      lock (_taskList)
      {
        if (!_taskList.ContainsKey(taskId))
        {
          return;
        }

        TaskListEntry taskListEntry = _taskList[taskId];

        if (taskStatus.Flags.HasFlag(TaskStatusFlags.EntryInUse))
        {
          if (taskStatus.Flags.HasFlag(TaskStatusFlags.NkeSent))
          {
            RemoveTask(taskId);
            return;
          }

          if (taskStatus.Flags.HasFlag(TaskStatusFlags.FrameAcknowledged) ||
              taskStatus.StatusCode == StatusCodes.DeletedByGarbageCollector)
          {
            RemoveTask(taskId);
            return;
          }

          taskListEntry.SetStatus(taskStatus);
          _taskList[taskId] = taskListEntry;
        }
      }
    }

    /// <summary>
    /// The null check covers bytes that arrive after dispose has cleared the reader.
    /// </summary>
    private void DataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
    {
      _net0Reader?.OnDataReceived(dataReceived);
    }

    /// <summary>
    /// Each frame is handled on its own thread-pool task, so several frames may be processed
    /// concurrently.
    /// </summary>
    private void _net0Reader_FrameRecived(byte[] rawFrame)
    {
      System.Threading.Tasks.Task.Factory.StartNew(ProcessRawFrameReceived, rawFrame);
    }

    private void ProcessRawFrameReceived(object state)
    {
      byte[] rawFrame = (byte[])state;

      // Drops frames shorter than three bytes or whose first byte, with the top bit masked off, is
      // not a known command code; for example, 0x85 is checked as 0x05.
      if (rawFrame.Length < 3 || !Enum.IsDefined(typeof(CommandCodes), (byte)(rawFrame[0] & 0x7F)))
      {
        return;
      }

      Frame frame = new Frame(rawFrame);

      if (frame.HasError)
      {
        return;
      }

      // Frames whose data is not a ResponseBase give null here and fall to the default branch.
      switch ((frame.CommandData as ResponseBase)?.Code)
      {
        case CommandCodes.SnifferResult:
        case CommandCodes.Na1ProgrammingProgress:
          SnifferFrameReceived?.Invoke(this, frame);
          break;
        // A status frame is first offered to the transactions, and Any stops at the first one that
        // accepts it. If none does, the frame is treated as a report about a task and updates the
        // mirror.
        case CommandCodes.TaskListStatus:
          List<TransactionBase<Frame, TransactionCompletedArgs<Frame>>> transactions;

          // Transactions are copied under TransactionSync so that ReceiveResponse runs without
          // holding that lock.
          lock (TransactionSync)
          {
            transactions = Transactions.ToList();
          }

          if (transactions.Any(transaction => (transaction as Transaction)?.ReceiveResponse(frame) == true))
          {
            break;
          }

          ushort? ackTaskId = ((AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListStatus)frame.CommandData).TaskId;
          TaskStatus? ackTaskStatus = ((AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListStatus)frame.CommandData).TaskStatus;

          // Reports without a task id or a status are ignored and raise no event.
          if (!ackTaskStatus.HasValue || !ackTaskId.HasValue)
          {
            break;
          }

          UpdateStatus(ackTaskId.Value, ackTaskStatus.Value);
          TaskCompleted?.Invoke(this, frame);
          break;
        // Every other response is offered to every active transaction, and the return value of
        // ReceiveResponse is not used.
        default:
          List<TransactionBase<Frame, TransactionCompletedArgs<Frame>>> trans;

          lock (TransactionSync)
          {
            trans = Transactions.ToList();
          }

          foreach (TransactionBase<Frame, TransactionCompletedArgs<Frame>> transaction in trans)
          {
            (transaction as Transaction)?.ReceiveResponse(frame);
          }
          break;
      }
    }

    /// <summary>
    /// After a successful TaskListRemove, drops the task from the mirror and relinks its chain.
    /// </summary>
    private void TaskListRemoveCallback(TransactionCompletedArgs<Frame> result)
    {
      if (result.CompletedSuccesful && result.Response.CommandData is AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListRemove)
      {
        ushort? removeTaskId = ((AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListRemove)result.Response.CommandData).TaskId;
        if (removeTaskId != null)
        {
          RemoveTask(removeTaskId.Value);
        }
      }
    }

    /// <summary>
    /// The mirror is cleared only on success with status code 0; then every waiting
    /// AddTasksAndWaitForResults is released.
    /// </summary>
    private void TaskListClearCallback(TransactionCompletedArgs<Frame> result)
    {
      if (!result.CompletedSuccesful || (byte)((ResponseBase)result.Response.CommandData).StatusCode != 0)
      {
        return;
      }

      lock (_taskList)
      {
        _taskList.Clear();
      }

      lock (_taskIndex)
      {
        _taskIndex.Clear();
      }

      lock (_taskCompletedCountdowns)
      {
        foreach (CountdownEvent countdownEvent in _taskCompletedCountdowns)
        {
          // Signal returns true only when the count reaches zero, so this loop drains whatever
          // count remains.
          while (!countdownEvent.Signal()) { }
        }

        _taskCompletedCountdowns.Clear();
      }
    }


    /// <summary>
    /// Builds a task from a frame and links it after the current tail of the device's chain. Both
    /// timeouts are the device Timeout in whole seconds, so 30.9 s gives 30. autoNke selects
    /// AutoNke, otherwise NotConfigured, and the C field comes from the frame header.
    /// </summary>
    private Task CreateTask(AT.Communication.Protocols.Wmbus.Frame frame, bool autoNke)
    {
      DeviceFilter deviceFilter = new DeviceFilter(frame.Header.MField, frame.Header.AField, frame.Header.Hw, frame.Header.Sw, frame.Header.Sw);
      ushort previousTaskId = GetPreviousTaskId(deviceFilter);
      return new Task(deviceFilter,
        new TaskConfig((UInt16)Timeout.TotalSeconds, (UInt16)Timeout.TotalSeconds, previousTaskId, autoNke ? TaskConfigFlags.AutoNke : TaskConfigFlags.NotConfigured, (CFieldTypes)frame.Header.CField), frame);
    }

    /// <summary>
    /// Keeps the caller's filter, config values and data, but replaces the previous task id with
    /// the current chain tail.
    /// </summary>
    private Task CreateTask(Task task)
    {
      DeviceFilter deviceFilter = task.DeviceFilter;
      ushort previousTaskId = GetPreviousTaskId(deviceFilter);
      return new Task(deviceFilter,
        new TaskConfig(task.TaskConfig.WaitTimeout, task.TaskConfig.ExecTimeout, previousTaskId, task.TaskConfig.TaskConfigFlags, task.TaskConfig.CField), task.TaskData);
    }

    /// <summary>
    /// Looks up the chain head for the filter's address hash and follows next ids while they exist
    /// in the mirror. For example, head 3 with 3→5 and 5→NoTaskId gives 5, and no head gives
    /// NoTaskId. The two locks are taken one after the other, not nested.
    /// </summary>
    private ushort GetPreviousTaskId(DeviceFilter deviceFilter)
    {
      ushort firstTask;

      lock (_taskIndex)
      {
        if (!_taskIndex.TryGetValue(deviceFilter.AFields.GetHashCode(), out firstTask))
        {
          firstTask = NoTaskId;
        }
      }
      
      ushort previousTask;

      lock (_taskList)
      {
        previousTask = firstTask;
        for (ushort i = firstTask; _taskList.ContainsKey(i); i = _taskList[i].TaskConfig.NextTaskId)
        {
          previousTask = i;
        }
      }

      return previousTask;
    }

    /// <summary>
    /// The caller must hold the _taskIndex lock.
    /// </summary>
    private void RemoveValueFromIndex(ushort taskId)
    {
      var entryIndex = _taskIndex.FirstOrDefault(entry => entry.Value == taskId);
      _taskIndex.Remove(entryIndex.Key);
    }


    /// <summary>
    /// Allows only one TaskListAdd to be active at a time, because the next task's previous id
    /// depends on the recorded result of the earlier add; other commands are not limited.
    /// </summary>
    protected override bool CanRunNextRequest(CommandBase requestToRun, List<TransactionBase<Frame, TransactionCompletedArgs<Frame>>> currentlyActiveTransactions)
    {
      if (requestToRun.Code == CommandCodes.TaskListAdd)
      {
        return !currentlyActiveTransactions.Any(transaction => ((CommandBase)transaction?.Request?.CommandData)?.Code == CommandCodes.TaskListAdd);
      }

      return true;
    }

    /// <summary>
    /// Wraps the command in a frame and binds it to the current data source and the device Timeout.
    /// </summary>
    protected override TransactionBase<Frame, TransactionCompletedArgs<Frame>> GetTransaction(CommandBase request, TimeSpan timeout)
    {
      return new Transaction(new Frame(request), Timeout, DataSource);
    }

    /// <summary>
    /// Waiters are released first; the list is then set to null, which is why
    /// AddTasksAndWaitForResults reads it into a local and checks for null.
    /// </summary>
    protected override void OnDisposing()
    {
      lock (_taskCompletedCountdowns)
      {
        foreach (CountdownEvent countdownEvent in _taskCompletedCountdowns)
        {
          while (!countdownEvent.Signal()) { }
        }

        _taskCompletedCountdowns.Clear();
      }
      _taskCompletedCountdowns = null;
      DataSource.OnDataReceived -= DataSource_OnDataReceived;

      _net0Reader.Dispose();
      _net0Reader = null;

      SnifferFrameReceived = null;
      TaskCompleted = null;

      base.OnDisposing();
    }

    /// <summary>
    /// Cancels every active transaction while holding TransactionSync.
    /// </summary>
    public void CancelAll()
    {
      lock (TransactionSync)
      {
        foreach (TransactionBase<Frame, TransactionCompletedArgs<Frame>> transaction in Transactions)
        {
          transaction.Cancel();
        }
      }
    }

    public void ReadRegister(IEnumerable<RegisterCodes> registersToRead)
    {
      RunRequest(new ReadRegister(registersToRead));
    }

    public void WriteRegister(IEnumerable<IRegister> registersToWrite)
    {
      RunRequest(new WriteRegister(registersToWrite));
    }

    public void ClearRegister(IEnumerable<RegisterCodes> registersToClear)
    {
      RunRequest(new ClearRegister(registersToClear));
    }

    public void SwitchBluetooth(byte value)
    {
      RunRequest(new DeviceControl(new Bluetooth(new byte[] { value })));
    }

    public void SwitchToCerisDongle()
    {
      RunRequest(new DeviceControl(new AppSelectCommand(DeviceModes.CerisDongle)));
    }

    public void SwitchToNa1Bootloader()
    {
      RunRequest(new DeviceControl(new AppSelectCommand(DeviceModes.Na1Bootloader)));
    }

    public void SwitchToWmbus()
    {
      RunRequest(new DeviceControl(new AppSelectCommand(DeviceModes.Wmbus)));
    }

    /// <summary>
    /// Sends the image length, cast to 16 bits, together with the CRC-16 over the whole image.
    /// </summary>
    public void VerifyImageNa1(byte[] image)
    {
      UInt16 checksum = new Crc16().CalculateCrc(image, 0, image.Length).ToUInt16(false);
      RunRequest(new Na1VerifyImageCommand(new VerifyImage((ushort)image.Length, checksum)));
    }

    public void UploadImageNa1(LoadImage loadImage)
    {
      RunRequest(new Na1UploadImageCommand(loadImage));
    }

    public void ForceProgrammingNa1(UInt32 radioNumber)
    {
      RunRequest(new Na1ForceProgrammingCommand(new ForceProgramming(radioNumber)));
    }

    public void AbortProgrammingNa1()
    {
      RunRequest(new Na1AbortProgramming());
    }


    /// <summary>
    /// The sniffer flag is recorded only after the transaction completed successfully.
    /// </summary>
    public void SnifferControl(SnifferConfigFlags snifferConfig)
    {
      TaskCompletedEventHandler<TransactionCompletedArgs<Frame>, Frame> onTransactionCompleted = result =>
      {
        if (result.CompletedSuccesful)
        {
          SnifferModeIsOn = snifferConfig.HasFlag(SnifferConfigFlags.ReportingEnabled);
        }
      };
      RunRequest(new SnifferControl(snifferConfig), onTransactionCompleted);
    }

    public Task<TaskListAddProcedureResults> AddTasksAndWaitForResults(params AT.Communication.Protocols.Wmbus.Frame[] frames)
    {
      // Frames get a default filter and config, and the default-configuration path rebuilds both
      // from each frame's header.
      return AddTasksAndWaitForResults(tasks: frames.Select(frame => new Task(default(DeviceFilter), default(TaskConfig), frame)).ToArray());
    }

    /// <summary>
    /// Runs on the thread pool and blocks there in steps: handoff, adding all tasks, then waiting
    /// for the countdown. The result holds the sniffed frames from the task devices, every
    /// TaskListAdd transaction result and the matched status reports.
    /// </summary>
    public Task<TaskListAddProcedureResults> AddTasksAndWaitForResults(bool defaultTaskConfiguration = true, params Task[] tasks)
    {
      return Task<TaskListAddProcedureResults>.Factory.StartNew(
        () =>
        {
          List<AT.Communication.Protocols.APT_VERTI_1.Frame> resultFrames = new List<AT.Communication.Protocols.APT_VERTI_1.Frame>();
          List<TransactionCompletedArgs<AT.Communication.Protocols.APT_VERTI_1.Frame>> transactionResults = new List<TransactionCompletedArgs<AT.Communication.Protocols.APT_VERTI_1.Frame>>();
          List<AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListStatus> taskListStatus = new List<AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListStatus>();

          // A one-slot array lets each handler refer to itself so it can unsubscribe.
          TaskCompletedEventHandler<TransactionCompletedArgs<AT.Communication.Protocols.APT_VERTI_1.Frame>, AT.Communication.Protocols.APT_VERTI_1.Frame>[] transactionCompleted = new TaskCompletedEventHandler<TransactionCompletedArgs<AT.Communication.Protocols.APT_VERTI_1.Frame>, AT.Communication.Protocols.APT_VERTI_1.Frame>[1];

          using (SemaphoreSlim progressSemaphore = new SemaphoreSlim(0, 1))
          {
            // The next completed transaction of any kind ends this wait; the handler removes
            // itself, so it fires once.
            transactionCompleted[0] = result =>
            {
              TransactionCompleted -= transactionCompleted[0];
              progressSemaphore.Release();
            };

            TransactionCompleted += transactionCompleted[0];
            SnifferControl(SnifferConfigFlags.DeviceHandoff);
            progressSemaphore.Wait();
          }

          // One count per task with data. It is signalled on a failed add or on the task's status
          // report, or drained by TaskListClear and dispose.
          using (CountdownEvent taskCompletedCountdown = new CountdownEvent(tasks.Count(task => task.TaskData != null)))
          {
            // Registered so that TaskListClear and dispose can release this wait.
            lock (_taskCompletedCountdowns)
            {
              _taskCompletedCountdowns.Add(taskCompletedCountdown);
            }

            AT.Prototypes.EventHandler<AT.Communication.Protocols.APT_VERTI_1.Frame>[] eventHandlers = new AT.Prototypes.EventHandler<AT.Communication.Protocols.APT_VERTI_1.Frame>[2];

            List<Tuple<ushort, AFields>> tasksToComplete = new List<Tuple<ushort, AFields>>();

            // Records each TaskListAdd result. A failed add counts down at once, and a successful
            // one joins the pending list with its task id and the address from its request.
            transactionCompleted[0] = result =>
            {
              if (((CommandBase)result.Request.CommandData).Code != CommandCodes.TaskListAdd)
              {
                return;
              }

              transactionResults.Add(result);

              AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListAdd taskListAdd = result.Response?.CommandData as AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListAdd;

              if (taskListAdd == null || !result.CompletedSuccesful || !taskListAdd.TaskId.HasValue)
              {
                taskCompletedCountdown.Signal();
                return;
              }

              lock (tasksToComplete)
              {
                tasksToComplete.Add(new Tuple<ushort, AFields>(taskListAdd.TaskId.Value, ((AT.Communication.Protocols.APT_VERTI_1.Commands.Commands.TaskListAdd)result.Request.CommandData).Task.DeviceFilter.AFields));
              }
            };

            // Keeps sniffer frames whose header address matches any pending task, compared as
            // AFields built from the M field, A field and Hw.
            eventHandlers[0] = (sender, result) =>
            {
              AT.Communication.Protocols.Wmbus.Frame sniffedFrame = (result.CommandData as SnifferResult)?.SniffedFrame.Frame;

              if (sniffedFrame == null)
              {
                return;
              }

              lock (tasksToComplete)
              {
                if (sniffedFrame.HasError)
                {
                  return;
                }

                if (tasksToComplete.Any(t => t.Item2.Equals(new AFields(sniffedFrame.Header.MField, sniffedFrame.Header.AField, sniffedFrame.Header.Hw))))
                {
                  resultFrames.Add(result);
                }
              }
            };

            // A status report for a pending id removes that id and counts down. FirstOrDefault
            // yields null when no id matches, so Remove returns false and the report is ignored.
            eventHandlers[1] = (sender, result) =>
            {
              AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListStatus taskStatus = result.CommandData as AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListStatus;
              if (taskStatus?.TaskStatus == null)
              {
                return;
              }

              lock (tasksToComplete)
              {
                Tuple<ushort, AFields> taskComplete = tasksToComplete.FirstOrDefault(t => t.Item1 == taskStatus.TaskId);
                if (!tasksToComplete.Remove(taskComplete))
                {
                  return;
                }

                taskListStatus.Add(taskStatus);
              }
              taskCompletedCountdown.Signal();
            };

            TransactionCompleted += transactionCompleted[0];
            SnifferFrameReceived += eventHandlers[0];
            TaskCompleted += eventHandlers[1];

            // Blocks until every add transaction has completed; the countdown wait then covers the
            // status reports.
            TaskListAdd(defaultTaskConfiguration, tasks);
            taskCompletedCountdown.Wait();

            // Read into a local because dispose may set the field to null meanwhile.
            List<CountdownEvent> taskCompletedCountdowns = _taskCompletedCountdowns;
            if (taskCompletedCountdowns != null)
            {
              lock (taskCompletedCountdowns)
              {
                taskCompletedCountdowns.Remove(taskCompletedCountdown);
              }
            }

            TransactionCompleted -= transactionCompleted[0];
            SnifferFrameReceived -= eventHandlers[0];
            TaskCompleted -= eventHandlers[1];
          }

          return new TaskListAddProcedureResults(resultFrames.ToArray(), transactionResults.ToArray(), taskListStatus.ToArray());
        });
    }

    /// <summary>
    /// Shortcut with a default filter and config, so each task is rebuilt from its frame.
    /// </summary>
    public void TaskListAdd(params AT.Communication.Protocols.Wmbus.Frame[] frames)
    {
      TaskListAdd(tasks: frames.Select(frame => new Task(default(DeviceFilter), default(TaskConfig), frame)).ToArray());
    }

    /// <summary>
    /// Sends the tasks one at a time and returns after each add has completed, successful or not.
    /// Throws on a null array, and tasks without data are skipped.
    /// </summary>
    public void TaskListAdd(bool defaultTaskConfiguration = true, params Task[] tasks)
    {
      if (tasks == null)
      {
        throw new ArgumentNullException("tasks");
      }

      // With default configuration, this collects for each device address the index of its last
      // task, and those tasks get AutoNke. For example, devices A, B, A at indices 0, 1, 2 give
      // {2, 1}, so only index 0 is created without it. Groups are keyed by the AFields hash code.
      var tasksWithDuplicitFilter = defaultTaskConfiguration ? new HashSet<int>(tasks
        .Select((task, i) => 
        task.TaskData != null ?
        new Tuple<int, AFields>(i, new AFields(task.TaskData.Header.MField, task.TaskData.Header.AField, task.TaskData.Header.Hw)) : null)
        .Where(filter => filter != null)
        .GroupBy(filter => filter.Item2.GetHashCode(), filter => filter.Item1)
        .Select(filterGroup => filterGroup.Max(filter => filter))) : null;

      // The lock keeps concurrent batches from interleaving their chains. The semaphore lets one
      // add be in flight, and the countdown reaches zero once every task has been completed or
      // skipped.
      lock (_taskListAddLockObject)
      using (CountdownEvent countdownEvent = new CountdownEvent(tasks.Length))
      using (SemaphoreSlim semaphore = new SemaphoreSlim(1, 1))
      {
        for (int i = 0; i < tasks.Length; i++)
        {
          AT.Communication.Protocols.Wmbus.Frame sniffedFrame = tasks[i].TaskData;

          if (sniffedFrame == null)
          {
            countdownEvent.Signal();
            continue;
          }

          // One-shot handler: completion of this add frees the semaphore for the next task.
          Action[] taskAdded = new Action[1];
          taskAdded[0] = () =>
          {
            _taskAdded -= taskAdded[0];
            semaphore.Release();
            countdownEvent.Signal();
          };

          // Waits for the previous add to complete, so CreateTask sees its id as the chain tail.
          semaphore.Wait();
          _taskAdded += taskAdded[0];
          AT.Communication.Protocols.APT_VERTI_1.Structs.Task task = defaultTaskConfiguration ? CreateTask(sniffedFrame, tasksWithDuplicitFilter != null && tasksWithDuplicitFilter.Contains(i)) : CreateTask(tasks[i]);
          TaskListAdd(task);
        }
        // Waits for the last add, since nothing in the loop waits for it.
        countdownEvent.Wait();
      }
    }

    /// <summary>
    /// Sends one task and, on success with status 0, records it in the mirror and links it into its
    /// chain. _taskAdded is raised in every case, so batch sends do not stall on a failure.
    /// </summary>
    public void TaskListAdd(AT.Communication.Protocols.APT_VERTI_1.Structs.Task task)
    {
      TaskCompletedEventHandler<TransactionCompletedArgs<AT.Communication.Protocols.APT_VERTI_1.Frame>, AT.Communication.Protocols.APT_VERTI_1.Frame> onTransactionCompleted = result =>
      {
        if (!result.CompletedSuccesful || !(result.Response.CommandData is AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListAdd) || (byte)((AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListAdd)result.Response.CommandData).StatusCode != 0)
        {
          _taskAdded?.Invoke();
          return;
        }

        ushort taskId = ((AT.Communication.Protocols.APT_VERTI_1.Commands.Responses.TaskListAdd)result.Response.CommandData).TaskId.Value;
        lock (_taskList)
        {
          _taskList[taskId] = new TaskListEntry(task.TaskConfig, task.TaskData);

          // A task with no predecessor starts a chain and becomes the index head, unless the
          // address already has one.
          if (task.TaskConfig.PreviousTaskId == NoTaskId)
          {
            lock (_taskIndex)
            {
              if (!_taskIndex.ContainsKey(task.DeviceFilter.AFields.GetHashCode()))
              {
                _taskIndex.Add(task.DeviceFilter.AFields.GetHashCode(), taskId);
              }
            }
          }
          else if (_taskList.ContainsKey(task.TaskConfig.PreviousTaskId))
          {
            // Otherwise the predecessor now points forward to the new task.
            TaskListEntry previousTask = _taskList[task.TaskConfig.PreviousTaskId];
            previousTask.SetNextTaskId(taskId);
            _taskList[task.TaskConfig.PreviousTaskId] = previousTask;
          }
        }

        _taskAdded?.Invoke();
      };
      RunRequest(new AT.Communication.Protocols.APT_VERTI_1.Commands.Commands.TaskListAdd(task), onTransactionCompleted);
    }

    /// <summary>
    /// The mirror is updated only when the removal transaction succeeds.
    /// </summary>
    public void TaskListRemove(ushort taskId)
    {
      RunRequest(new AT.Communication.Protocols.APT_VERTI_1.Commands.Commands.TaskListRemove(taskId), TaskListRemoveCallback);
    }

    public void TaskListClear()
    {
      RunRequest(new AT.Communication.Protocols.APT_VERTI_1.Commands.Commands.TaskListClear(), TaskListClearCallback);
    }

    /// <summary>
    /// A reply claimed by this request's transaction neither updates the mirror nor raises
    /// TaskCompleted.
    /// </summary>
    public void TaskListStatus(ushort taskId)
    {
      RunRequest(new AT.Communication.Protocols.APT_VERTI_1.Commands.Commands.TaskListStatus(taskId));
    }

    /// <summary>
    /// Moves the subscription from the old source to the new one; removing before adding keeps a
    /// single subscription when the same source is passed again.
    /// </summary>
    public void SetDataSource(IDataSource dataSource)
    {
      if (dataSource == null)
      {
        throw new ArgumentNullException("dataSource");
      }

      if (DataSource != null)
      {
        DataSource.OnDataReceived -= DataSource_OnDataReceived;
      }

      DataSource = dataSource;

      DataSource.OnDataReceived -= DataSource_OnDataReceived;
      DataSource.OnDataReceived += DataSource_OnDataReceived;
    }

  }
}
