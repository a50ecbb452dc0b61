/*
 * Drives an APT_VERTI_1 converter reached through an IDataSource: register, device-control,
 * sniffer and task-list commands go out through the base class's RunRequest, and incoming bytes
 * are queued, cut into frames and either handed to active transactions or raised as sniffer, event
 * and task-completion events. A local copy of the device task list is kept as per-device chains of
 * entries linked by previous and next task ids, with an index from a hash of the device address
 * fields to the first id of each chain. Add, status, remove and clear handling keep these two maps
 * in step. Adds run one at a time, and AddTasksAndWaitForResults wraps them in waits that end when
 * every added task has reported status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using AT.Communication.Protocols.APT_VERTI_1;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Registers;
using AT.Models.Devices;
using AT.Prototypes;
using Commands = AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using Responses = AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;
using Net0Frame = AT.Communication.Protocols.Net0.Frame;
using WmbusFrame = AT.Communication.Protocols.Wmbus.Frame;
using Task = AT.Communication.Protocols.APT_VERTI_1.Structs.Task;
using TaskStatus = AT.Communication.Protocols.APT_VERTI_1.Structs.TaskStatus;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1
{
    public class Device : CommunicationDeviceBase<Frame, Commands.CommandBase, TransactionBase<Frame, TransactionCompletedArgs<Frame>>, TransactionCompletedArgs<Frame>>
    {
        /// <summary>
        /// Passed by reference to Net0Frame.FindRawFrames on every chunk, so whatever it stores
        /// carries over from one chunk to the next.
        /// </summary>
        private Net0Frame.Reminder _reminder;
        /// <summary>
        /// Guards _buffer and _reminder, and keeps the chaining of _receiveQueue atomic when data
        /// arrives on several threads.
        /// </summary>
        private object _net0LockObject = new object();
        /// <summary>
        /// Starts as an already completed task, so the first continuation chained onto it runs at
        /// once.
        /// </summary>
        private System.Threading.Tasks.Task _receiveQueue = System.Threading.Tasks.Task.FromResult(0);
        /// <summary>
        /// Sentinel task id meaning "no linked task" in the previous and next links and in the
        /// index lookup.
        /// </summary>
        private const int NoTaskId = 65535;
        private List<byte[]> _buffer = new List<byte[]>();
        /// <summary>
        /// Device task id to entry. The entries form chains through their PreviousTaskId and
        /// NextTaskId values, one chain per device filter.
        /// </summary>
        private readonly Dictionary<ushort, TaskListEntry> _taskList = new Dictionary<ushort, TaskListEntry>();
        /// <summary>
        /// Hash of a device's AFields to the id of the first task in that device's chain.
        /// </summary>
        private readonly Dictionary<Int64, ushort> _taskIndex = new Dictionary<Int64, ushort>();
        /// <summary>
        /// Waits registered by AddTasksAndWaitForResults. Clear and dispose drain them so those
        /// waits cannot hang. Dispose sets the field to null.
        /// </summary>
        private List<CountdownEvent> _taskCompletedCountdowns = new List<CountdownEvent>();

        public override Types Type
        {
            get { return Types.AptVerti1; }
        }

        public override byte Hw => throw new NotImplementedException();

        public override byte Sw { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public bool SnifferModeIsOn { get; private set; }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while adds and status
        /// updates keep changing the live dictionary.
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
        /// Rebuilds an AFields from each stored Int64 key and pairs it with the chain's first task
        /// id, as a snapshot array.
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

        public event AT.Prototypes.EventHandler<Frame> SnifferFrameReceived;
        public event AT.Prototypes.EventHandler<Frame> TaskCompleted;
        public event AT.Prototypes.EventHandler<Frame> EventReported;
        /// <summary>
        /// Raised from the add callback after each TaskListAdd request completes, whether the add
        /// succeeded or not.
        /// </summary>
        private event Action _taskAdded;

        public Device(IDataSource dataSource, TimeSpan timeout)
        {
            Initialize(dataSource, timeout);
        }

        /// <summary>
        /// Cancels all currently active communications.
        /// </summary>
        public void CancelAll()
        {
            // Cancels, under the base class's transaction lock, each transaction in Transactions
            // at the time of the call.
            lock (TransactionSync)
            {
                foreach (var transaction in Transactions)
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
            RunRequest(new DeviceControl(new Bluetooth(new[] {value})));
        }

        public void SwitchToCerisDongle()
        {
            // After a successful switch the device stops listening to its data source, so no
            // further frames are parsed, dispatched or routed to transactions.
            RunRequest(new DeviceControl(new CerisOrVerti(DeviceModes.Ceris)),
                result =>
                {
                    if (result.CompletedSuccesful)
                    {
                        DataSource.OnDataReceived -= DataSource_OnDataReceived;
                    }
                });
        }

        public void SnifferControl(SnifferConfigFlags snifferConfig)
        {
            RunRequest(new SnifferControl(snifferConfig),
                result =>
                {
                    // The flag changes only when the device confirms the command, and it reflects
                    // only the ReportingEnabled bit.
                    if (result.CompletedSuccesful)
                        SnifferModeIsOn = snifferConfig.HasFlag(SnifferConfigFlags.ReportingEnabled);
                });
        }

        public Task<TaskListAddProcedureResults> AddTasksAndWaitForResults(params WmbusFrame[] frames)
        {
            // Wraps each frame in a task with a default filter and config; the
            // default-configuration path later rebuilds both from the frame header.
            return AddTasksAndWaitForResults(true, frames.Select(frame => new Task(new DeviceFilter(), new TaskConfig(), frame)).ToArray());
        }

        public Task<TaskListAddProcedureResults> AddTasksAndWaitForResults(bool defaultTaskConfiguration = true, params Task[] tasks)
        {
            // Runs the whole procedure on a pool thread. It first turns sniffing off, then adds
            // the tasks and waits until each task with data has failed or reported status,
            // collecting matching sniffed frames along the way.
            return Task<TaskListAddProcedureResults>.Factory.StartNew(() =>
                {
                    var resultFrames = new List<Frame>();
                    var transactionResults = new List<TransactionCompletedArgs<Frame>>();
                    var taskListStatus = new List<Responses.TaskListStatus>();
                    // One-slot array, so each handler stored in it can refer to itself and
                    // unsubscribe from inside its own body.
                    TaskCompletedEventHandler<TransactionCompletedArgs<Frame>, Frame>[] transactionCompleted =
                        new TaskCompletedEventHandler<TransactionCompletedArgs<Frame>, Frame>[1];

                    using (var progressSemaphore = new SemaphoreSlim(0, 1))
                    {
                        // Fires on the first transaction completion after subscribing, removes
                        // itself and lets the waiting thread go on.
                        transactionCompleted[0] = result =>
                        {
                            TransactionCompleted -= transactionCompleted[0];
                            progressSemaphore.Release();
                        };
                        TransactionCompleted += transactionCompleted[0];
                        // Reporting is switched off before the adds, and the wait below holds the
                        // procedure until a transaction completes.
                        SnifferControl(SnifferConfigFlags.None);

                        progressSemaphore.Wait();
                    }

                    // Reaches zero when every task with data has either failed to be added or
                    // reported completion. It is kept in _taskCompletedCountdowns so a task list
                    // clear or dispose can release this wait.
                    using (var taskCompletedCountdown = new CountdownEvent(tasks.Count(task => task.TaskData != null)))
                    {
                        lock (_taskCompletedCountdowns)
                        {
                            _taskCompletedCountdowns.Add(taskCompletedCountdown);
                        }
                        // Slot 0 collects sniffed frames, slot 1 counts down on task status
                        // reports. Both are removed again once the wait ends.
                        AT.Prototypes.EventHandler<Frame>[] eventHandlers = new AT.Prototypes.EventHandler<Frame>[2];
                        // Pairs of device task id and address fields for adds the device accepted.
                        // Status reports are matched against these and remove them.
                        List<Tuple<ushort, AFields>> tasksToComplete = new List<Tuple<ushort, AFields>>();

                        transactionCompleted[0] = result =>
                        {
                            // Completions of other commands, such as register reads run at the
                            // same time, are ignored.
                            if (((Commands.CommandBase)result.Request.CommandData).Code != CommandCodes.TaskListAdd)
                                return;
                            transactionResults.Add(result);

                            var response = result.Response?.CommandData as Responses.TaskListAdd;

                            // A failed add, or one without a task id, will never report status, so
                            // it is counted down at once.
                            if (response == null || !result.CompletedSuccesful || response.TaskId == null)
                            {
                                taskCompletedCountdown.Signal();
                            }
                            else
                            {
                                // Shared with the sniffer and status handlers, which run on the
                                // receive thread.
                                lock (tasksToComplete)
                                {
                                    tasksToComplete.Add(
                                        new Tuple<ushort, AFields>(response.TaskId.Value,
                                            ((TaskListAdd)result.Request.CommandData).Task.DeviceFilter.AFields));
                                }
                            }
                        };
                        eventHandlers[0] = (sender, result) =>
                        {
                            var sniffedFrame = (result.CommandData as Responses.SnifferResult)?.SniffedFrame.Frame;
                            if (sniffedFrame == null)
                                return;

                            lock (tasksToComplete)
                            {
                                if (sniffedFrame.HasError)
                                    return;

                                // A sniffed frame is kept only if it has no error and its M field,
                                // A field and Hw match the filter of a task still waiting for
                                // status.
                                if (tasksToComplete.Any(t => t.Item2.Equals(new AFields(sniffedFrame.Header.MField, sniffedFrame.Header.AField, sniffedFrame.Header.Hw))))
                                    resultFrames.Add(result);
                            }
                        };
                        eventHandlers[1] = (sender, result) =>
                        {
                            var taskStatus = result.CommandData as Responses.TaskListStatus;
                            if (taskStatus?.TaskStatus == null)
                                return;

                            lock (tasksToComplete)
                            {
                                // FirstOrDefault yields null when no pending task has this id.
                                // Remove then returns false, so statuses from other callers, or
                                // repeats, do not count down.
                                var tuple = tasksToComplete.FirstOrDefault(t => t.Item1 == taskStatus.TaskId);
                                if (!tasksToComplete.Remove(tuple))
                                    return;

                                taskListStatus.Add(taskStatus);
                            }
                            // Signalled outside the lock. Each accepted task signals once here,
                            // which together with the failures above brings the count to zero.
                            taskCompletedCountdown.Signal();
                        };
                        TransactionCompleted += transactionCompleted[0];
                        SnifferFrameReceived += eventHandlers[0];
                        TaskCompleted += eventHandlers[1];

                        // Blocks until every add request has completed. Status reports may already
                        // arrive while this runs, which is why the handlers are attached first.
                        TaskListAdd(defaultTaskConfiguration, tasks);

                        taskCompletedCountdown.Wait();
                        // Read into a local because disposing sets the field to null while this
                        // thread may still be waking up.
                        var countdowns = _taskCompletedCountdowns;
                        if (countdowns != null)
                            lock (countdowns)
                                countdowns.Remove(taskCompletedCountdown);
                        TransactionCompleted -= transactionCompleted[0];
                        SnifferFrameReceived -= eventHandlers[0];
                        TaskCompleted -= eventHandlers[1];
                    }

                    // Returns the frames, transaction results and statuses gathered, in arrival
                    // order.
                    return new TaskListAddProcedureResults(resultFrames.ToArray(), transactionResults.ToArray(), taskListStatus.ToArray());
                });
        }

        public void TaskListAdd(params WmbusFrame[] frames)
        {
            TaskListAdd(true, frames.Select(frame => new Task(new DeviceFilter(), new TaskConfig(), frame)).ToArray());
        }

        /// <summary>
        /// Executes the commands to be done once the necessary responses are captured.
        /// </summary>
        public void TaskListAdd(bool defaultTaskConfiguration = true, params Task[] tasks)
        {
            // Null elements are allowed and skipped, but a null array is rejected.
            if (tasks == null)
                throw new ArgumentNullException(nameof(tasks));

            // Only used when defaultTaskConfiguration is true. It holds, for each device address,
            // the index of its last task in the array. Example: tasks 0 and 2 share an address and
            // task 1 differs, so the set is {2, 1} and task 0 gets no AutoNke.
            HashSet<int> autoNkeEnabledTasks = null;
            if (defaultTaskConfiguration)
            {
                autoNkeEnabledTasks = new HashSet<int>(
                    tasks.Select((task, i) => task.TaskData != null ? new Tuple<int, AFields>(i, new AFields(task.TaskData.Header.MField, task.TaskData.Header.AField, task.TaskData.Header.Hw)) : null)
                    .Where(filter => filter != null)
                    .GroupBy(filter => filter.Item2.GetHashCode(), filter => filter.Item1)
                    .Select(filterGroup => filterGroup.Max(filter => filter)));
            }

            // Counts every task, including null-data ones that are signalled straight away, so the
            // final Wait ends once each add has come back.
            using (var countdownEvent = new CountdownEvent(tasks.Length))
            {
                // A one-permit gate. Each add takes it and only its completion callback returns
                // it, so requests go to the device strictly one after another.
                using (var semaphore = new SemaphoreSlim(1, 1))
                {
                    for (int i = 0; i < tasks.Length; i++)
                    {
                        var sniffedFrame = tasks[i].TaskData;
                        if (sniffedFrame == null)
                        {
                            countdownEvent.Signal();
                            continue;
                        }
                        // One-slot array holding this add's own callback; it releases the
                        // semaphore and counts this task down.
                        Action[] taskAdded = { null };
                        taskAdded[0] = () =>
                        {
                            semaphore.Release();
                            countdownEvent.Signal();
                        };
                        // Waiting here until the previous add's callback has run means its new id
                        // is already in _taskList. CreateTask can then chain this task behind it
                        // when both target the same device.
                        semaphore.Wait();

                        // The default path rebuilds filter and config from the frame header.
                        // Otherwise the caller's filter and config are kept and only the
                        // previous-task link is recomputed.
                        Task task = defaultTaskConfiguration ? 
                            CreateTask(sniffedFrame, autoNkeEnabledTasks.Contains(i)) : 
                            CreateTask(tasks[i]);
                        TaskListAdd(task, taskAdded[0]);
                    }

                    // Ends when each task's add callback has run or it was skipped for having no
                    // data.
                    countdownEvent.Wait();
                }
            }
        }

        public void TaskListAdd(Task task)
        {
            TaskListAdd(task, null);
        }

        private void TaskListAdd(Task task, Action taskAdded)
        {
            RunRequest(new TaskListAdd(task),
                result =>
                {
                    // Counts as success only when the transaction completed and the device
                    // returned StatusCodes.Success.
                    if (result.CompletedSuccesful && (result.Response.CommandData as Responses.TaskListAdd)?.StatusCode == StatusCodes.Success)
                    {
                        ushort? taskId = ((Responses.TaskListAdd)result.Response.CommandData).TaskId;
                        lock (_taskList)
                        {
                            // A repeated id from the device overwrites the old entry instead of
                            // throwing.
                            _taskList[taskId.Value] = new TaskListEntry(task.TaskConfig, task.TaskData);

                            // A task without a predecessor starts a new chain, so it becomes the
                            // index entry for its device unless one already exists.
                            if (task.TaskConfig.PreviousTaskId == NoTaskId)
                            {
                                lock (_taskIndex)
                                {
                                    if (!_taskIndex.ContainsKey(task.DeviceFilter.AFields.GetHashCode()))
                                        _taskIndex.Add(task.DeviceFilter.AFields.GetHashCode(), taskId.Value);
                                }
                            }
                            else if (_taskList.ContainsKey(task.TaskConfig.PreviousTaskId))
                            {
                                TaskListEntry taskListEntry = _taskList[task.TaskConfig.PreviousTaskId];
                                taskListEntry.SetNextTaskId(taskId.Value);
                                _taskList[task.TaskConfig.PreviousTaskId] = taskListEntry;
                            }
                        }
                    }
                    // Run whether or not the add succeeded, so the TaskListAdd loop waiting on
                    // the semaphore and countdown always moves on.
                    taskAdded?.Invoke();
                    _taskAdded?.Invoke();
                });
        }

        /// <summary>
        /// The local entry is dropped only after the device confirms, in TaskListRemoveCallback.
        /// </summary>
        public void TaskListRemove(ushort taskId)
        {
            RunRequest(new TaskListRemove(taskId), TaskListRemoveCallback);
        }

        public void TaskListClear()
        {
            // On confirmation the callback empties both local maps and releases every pending
            // AddTasksAndWaitForResults wait.
            RunRequest(new TaskListClear(), TaskListClearCallback);
        }

        public void TaskListStatus(ushort taskId)
        {
            RunRequest(new TaskListStatus(taskId));
        }

        public void SyncTimestamps(byte mode, uint partyAddress)
        {
            RunRequest(new SyncTimestamps(mode, partyAddress));
        }

        /// <summary>
        /// The TskListAdd command should be executed synchronously to the device.
        /// </summary>
        protected override bool CanRunNextRequest(Commands.CommandBase requestToRun, List<TransactionBase<Frame, TransactionCompletedArgs<Frame>>> currentlyActiveTransactions)
        {
            // A TaskListAdd is held back while another TaskListAdd transaction is active. Every
            // other command may run alongside anything.
            if (requestToRun.Code == CommandCodes.TaskListAdd)
                return currentlyActiveTransactions.Count(transaction => ((Commands.CommandBase)transaction.Request.CommandData).Code == CommandCodes.TaskListAdd) == 0;
            return true;
        }

        protected override TransactionBase<Frame, TransactionCompletedArgs<Frame>> GetTransaction(Commands.CommandBase request, TimeSpan timeout)
        {
            // Wraps the command in a Frame and binds it to the device-wide Timeout and the current
            // DataSource.
            return new Transaction(new Frame(request), Timeout, DataSource);
        }

        private void Initialize(IDataSource dataSource, TimeSpan timeout)
        {
            base.Initialize(dataSource, timeout);
            // Registered after base initialization, so DataSource is already set.
            // SwitchToCerisDongle and dispose remove this handler.
            DataSource.OnDataReceived += DataSource_OnDataReceived;
        }

        /// <summary>
        /// Unlinks a task from its device chain, repairs the neighbours' links and the index, then
        /// deletes the entry. Unknown ids are ignored.
        /// </summary>
        private void RemoveTask(ushort taskId)
        {
            lock (_taskList)
            {
                if (!_taskList.ContainsKey(taskId))
                    return;
                TaskListEntry entry = _taskList[taskId];
                // With a known successor, that successor takes over the removed task's previous
                // link. If the removed task was indexed as a chain head, the index moves to the
                // successor.
                if (entry.TaskConfig.NextTaskId != NoTaskId && _taskList.ContainsKey(entry.TaskConfig.NextTaskId))
                {
                    TaskListEntry nextEntry = _taskList[entry.TaskConfig.NextTaskId];
                    if (entry.TaskConfig.PreviousTaskId != NoTaskId && _taskList.ContainsKey(entry.TaskConfig.PreviousTaskId))
                    {
                        TaskListEntry previousEntry = _taskList[entry.TaskConfig.PreviousTaskId];
                        previousEntry.SetNextTaskId(entry.TaskConfig.NextTaskId);
                        nextEntry.SetPreviousTaskId(entry.TaskConfig.PreviousTaskId);

                        _taskList[entry.TaskConfig.NextTaskId] = nextEntry;
                        _taskList[entry.TaskConfig.PreviousTaskId] = previousEntry;
                    }
                    else
                    {
                        // No known predecessor: the successor's previous link becomes whatever the
                        // removed task had, which may be NoTaskId, so it now heads the chain.
                        nextEntry.SetPreviousTaskId(entry.TaskConfig.PreviousTaskId);
                        _taskList[entry.TaskConfig.NextTaskId] = nextEntry;
                    }

                    // _taskIndex is always taken inside _taskList here and in the add callback, so
                    // the two locks are acquired in one order.
                    lock (_taskIndex)
                    {
                        if (_taskIndex.ContainsValue(taskId))
                        {
                            var pairIndex = _taskIndex.First(entry2 => entry2.Value == taskId);
                            _taskIndex[pairIndex.Key] = entry.TaskConfig.NextTaskId;
                        }
                    }
                }
                else
                {
                    // With no known successor, the predecessor inherits the removed task's next
                    // link, and any index entry pointing at this id is dropped.
                    if (entry.TaskConfig.PreviousTaskId != NoTaskId && _taskList.ContainsKey(entry.TaskConfig.PreviousTaskId))
                    {
                        TaskListEntry previousEntry = _taskList[entry.TaskConfig.PreviousTaskId];
                        previousEntry.SetNextTaskId(entry.TaskConfig.NextTaskId);
                        _taskList[entry.TaskConfig.PreviousTaskId] = previousEntry;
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
        /// Applies a status report to a known entry, only when the EntryInUse flag is set. Reports
        /// with NkeSent or FrameAcknowledged, or with the DeletedByGarbageCollector status, remove
        /// the task. Other reports are stored on the entry.
        /// </summary>
        private void UpdateStatus(ushort taskId, TaskStatus taskStatus)
        {
            lock (_taskList)
            {
                if (!_taskList.ContainsKey(taskId))
                    return;
                TaskListEntry task = _taskList[taskId];
                if (taskStatus.Flags.HasFlag(TaskStatusFlags.EntryInUse))
                {
                    if (taskStatus.Flags.HasFlag(TaskStatusFlags.NkeSent))
                    {
                        // Called while _taskList is already held. The lock re-entry inside
                        // RemoveTask is allowed because Monitor locks are reentrant on the same
                        // thread.
                        RemoveTask(taskId);
                        return;
                    }
                    else if (taskStatus.Flags.HasFlag(TaskStatusFlags.FrameAcknowledged) ||
                        taskStatus.StatusCode == StatusCodes.DeletedByGarbageCollector)
                    {
                        RemoveTask(taskId);
                        return;
                    }
                    task.SetStatus(taskStatus);
                    _taskList[taskId] = task;
                }
            }
        }

        private void DataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
        {
            lock (_net0LockObject)
            {
                // Each chunk runs after the previous one has finished, on a pool thread, so frames
                // are parsed in arrival order without blocking the data source's thread.
                _receiveQueue = _receiveQueue.ContinueWith(previous => ProcessDataReceived(dataReceived), TaskScheduler.Default);
            }
        }

        private void ProcessDataReceived(object state)
        {
            byte[] rawData = (byte[])state;

            List<byte[]> frames = new List<byte[]>();

            // The reassembly buffer is shared between chunks, so extraction runs under the same
            // lock that orders the queue.
            lock (_net0LockObject)
            {
                _buffer.Add(rawData);
                Net0Frame.FindRawFrames(ref _buffer, ref frames, ref _reminder);
            }

            foreach (byte[] frame in frames)
            {
                // Frames shorter than three bytes, or whose first byte with the top bit cleared is
                // not a defined CommandCodes value, are dropped before parsing.
                if (frame.Length < 3 || !Enum.IsDefined(typeof(CommandCodes), (byte)(frame[0] & 0x7F)))
                    continue;

                var dataReceived = new Frame(frame);
                if (dataReceived.HasError)
                    continue;

                switch ((dataReceived.CommandData as Responses.ResponseBase)?.Code)
                {
                    case CommandCodes.SnifferResult:
                        SnifferFrameReceived?.Invoke(this, dataReceived);
                        break;
                    case CommandCodes.ReportEvent:
                        EventReported?.Invoke(this, dataReceived);
                        break;
                    case CommandCodes.TaskListStatus:
                        List<TransactionBase<Frame, TransactionCompletedArgs<Frame>>> tempList;

                        // The transactions are copied under the lock and handled outside it, so
                        // response handling does not hold up request scheduling.
                        lock (TransactionSync)
                        {
                            tempList = Transactions.ToList();
                        }

                        // A status that an active transaction accepts is treated as that request's
                        // reply. The rest are unsolicited task reports.
                        if (tempList.Any(transaction => (transaction as Transaction)?.ReceiveResponse(dataReceived) ?? false))
                            continue;

                        ushort? taskId = ((Responses.TaskListStatus)dataReceived.CommandData).TaskId;
                        TaskStatus? taskStatus = ((Responses.TaskListStatus)dataReceived.CommandData).TaskStatus;
                        if (taskStatus == null || taskId == null)
                            continue;

                        // The local entry is updated or removed before TaskCompleted fires, so
                        // handlers see the updated task list.
                        UpdateStatus(taskId.Value, taskStatus.Value);
                        TaskCompleted?.Invoke(this, dataReceived);
                        break;
                    // Other responses go to every active transaction. Unlike the status case,
                    // delivery does not stop at the first taker.
                    default:
                        List<TransactionBase<Frame, TransactionCompletedArgs<Frame>>> tempList2;
                        lock (TransactionSync)
                        {
                            tempList2 = Transactions.ToList();
                        }
                        foreach (var transaction in tempList2)
                        {
                            (transaction as Transaction)?.ReceiveResponse(dataReceived);
                        }
                        break;
                }
            }
        }

        private void TaskListRemoveCallback(TransactionCompletedArgs<Frame> result)
        {
            // Uses the task id in the device's response, not the one requested, to drop the local
            // entry.
            if (result.CompletedSuccesful && result.Response.CommandData is Responses.TaskListRemove)
            {
                ushort? taskId = ((Responses.TaskListRemove)result.Response.CommandData).TaskId;

                if (taskId != null)
                {
                    RemoveTask(taskId.Value);
                }
            }
        }

        private void TaskListClearCallback(TransactionCompletedArgs<Frame> result)
        {
            // Nothing local changes unless the device confirms the clear with StatusCodes.Success.
            if (!result.CompletedSuccesful || ((Responses.ResponseBase)result.Response.CommandData).StatusCode != StatusCodes.Success)
                return;
            lock (_taskList)
            {
                _taskList.Clear();
            }
            lock (_taskIndex)
            {
                _taskIndex.Clear();
            }
            // Signal returns true once the count reaches zero, so each loop drains its countdown
            // completely and releases its waiting AddTasksAndWaitForResults.
            lock (_taskCompletedCountdowns)
            {
                foreach (CountdownEvent countdown in _taskCompletedCountdowns)
                {
                    while (!countdown.Signal()) ;
                }
                _taskCompletedCountdowns.Clear();
            }
        }

        /// <summary>
        /// Builds a task from a frame header: filter from M field, A field, Hw and Sw, wait and
        /// execution timeouts from the device Timeout in whole seconds (30.7 s gives 30), the chain
        /// tail as previous task, and the frame's C field.
        /// </summary>
        private Task CreateTask(WmbusFrame frame, bool autoNke)
        {
            DeviceFilter deviceFilter = new DeviceFilter(frame.Header.MField, frame.Header.AField, frame.Header.Hw,
                frame.Header.Sw,
                frame.Header.Sw);

            ushort taskId = GetPreviousTaskId(deviceFilter);

            return new Task(deviceFilter,
                    new TaskConfig((ushort) Timeout.TotalSeconds, (ushort) Timeout.TotalSeconds, taskId,
                        autoNke ? TaskConfigFlags.AutoNke : TaskConfigFlags.NotConfigured, (AT.Communication.Protocols.Wmbus.Data.CFieldTypes) frame.Header.CField), frame);
        }

        /// <summary>
        /// Keeps the caller's filter, timeouts, flags, C field and data, replacing only the
        /// previous-task link with the current tail of the device's chain.
        /// </summary>
        private Task CreateTask(Task task)
        {
            DeviceFilter deviceFilter = task.DeviceFilter;

            ushort taskId = GetPreviousTaskId(deviceFilter);

            return new Task(deviceFilter,
                    new TaskConfig(task.TaskConfig.WaitTimeout, task.TaskConfig.ExecTimeout, taskId,
                        task.TaskConfig.TaskConfigFlags, task.TaskConfig.CField), task.TaskData);
        }

        /// <summary>
        /// Finds the last task in the chain for this filter. Example: the index maps the device to
        /// 4, entry 4 has next 7 and entry 7 has next NoTaskId, so the walk visits 4 then 7 and
        /// returns 7. Without an index entry the result is NoTaskId. An indexed id missing from the
        /// list is returned unchanged.
        /// </summary>
        private ushort GetPreviousTaskId(DeviceFilter deviceFilter)
        {
            ushort taskId;

            lock (_taskIndex)
            {
                if (!_taskIndex.TryGetValue(deviceFilter.AFields.GetHashCode(), out taskId))
                {
                    taskId = NoTaskId;
                }
            }

            lock (_taskList)
            {
                ushort currentTaskId = taskId;
                while (_taskList.ContainsKey(currentTaskId))
                {
                    taskId = currentTaskId;
                    currentTaskId = _taskList[currentTaskId].TaskConfig.NextTaskId;
                }
            }

            return taskId;
        }

        /// <summary>
        /// Removes the index entry whose value is this task id. The caller holds the _taskIndex
        /// lock.
        /// </summary>
        private void RemoveValueFromIndex(ushort taskId)
        {
            var pair = _taskIndex.FirstOrDefault(entry => entry.Value == taskId);

            _taskIndex.Remove(pair.Key);
        }

        protected override void OnDisposing()
        {
            // Releases every pending AddTasksAndWaitForResults wait, as a clear does, before the
            // list is dropped.
            lock (_taskCompletedCountdowns)
            {
                foreach (CountdownEvent countdown in _taskCompletedCountdowns)
                {
                    while (!countdown.Signal()) ;
                }
                _taskCompletedCountdowns.Clear();
            }
            _taskCompletedCountdowns = null;

            // Detaches from the data source and drops all sniffer and task-completion subscribers
            // before base cleanup runs.
            DataSource.OnDataReceived -= DataSource_OnDataReceived;
            SnifferFrameReceived = null;
            TaskCompleted = null;

            base.OnDisposing();
        }
    }
}
