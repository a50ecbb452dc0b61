/*
 * Sends one wireless M-Bus frame through an APT_VERTI_1 converter and turns the converter's task
 * results into a single transaction-completed event. RunRequest wraps the frame in a converter
 * task, filtered by the frame header's addressing fields, and blocks until the device returns the
 * results. GetStatus then checks those results in a fixed order: the add result first, then the
 * converter's status code, then the matching task status. Only a successful outcome gets a
 * response frame, which GetFrame takes from the results. The handler holds the device until
 * Dispose and needs it for every other member.
 */
using System;
using System.Linq;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Procedures.Handlers
{
    /// <summary>
    /// Event data for this handler; besides the base status it carries the full converter results,
    /// so subscribers can inspect every frame and status, including on failure.
    /// </summary>
    public class AptVerti1WmbusTransactionCompletedEventArgs : TransactionCompletedEventArgs
    {
        public AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.TaskListAddProcedureResults Results { get; internal set; }
    }

    public class AptVerti1WmbusCommunicationHandler : CommunicationHandlerBase
    {
        /// <summary>
        /// Set by both constructors and cleared by Dispose; Timeout, Cancel and RunRequest all
        /// dereference it, so the handler must not be used after Dispose.
        /// </summary>
        private AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Device _device;

        /// <summary>
        /// Copied into the TaskConfig of every task that RunRequest builds.
        /// </summary>
        public TaskConfigFlags TaskConfigFlag { get; }
        public override TimeSpan Timeout
        {
            get
            {
                return _device.Timeout;
            }
        }

        public AptVerti1WmbusCommunicationHandler(AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Device device, TaskConfigFlags taskConfigFlags)
        {
            if (device == null) throw new ArgumentNullException("device");
            TaskConfigFlag = taskConfigFlags;
            _device = device;
        }

        /// <summary>
        /// Uses TaskConfigFlags.NotConfigured when the caller gives no flags.
        /// </summary>
        public AptVerti1WmbusCommunicationHandler(AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Device device)
        {
            if (device == null) throw new ArgumentNullException("device");
            _device = device;
            TaskConfigFlag = TaskConfigFlags.NotConfigured;
        }

        /// <summary>
        /// Takes the last frame in the results as the response, or null when there are no frames;
        /// RunRequest calls it only for a successful transaction.
        /// </summary>
        private FrameBase GetFrame(AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.TaskListAddProcedureResults results)
        {
            if (results.Frames.Length != 0)
            {
                return results.Frames[results.Frames.Length - 1];
            }

            return null;
        }

        /// <summary>
        /// Checks run in order, and the first failing check decides the status: no add result, an
        /// add error, cancel or timeout, a non-success converter code, no task status, then the
        /// matched task status.
        /// </summary>
        private AptVerti1WmbusTransactionCompletedEventArgs GetStatus(AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.TaskListAddProcedureResults results)
        {
            if (results.TaskListAddResults.Length == 0)
            {
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new System.IO.IOException("Error occurred while adding a task. No response from converter")
                };
            }

            // Only the first add result is inspected, because RunRequest submits a single task.
            var taskAdd = results.TaskListAddResults[0];

            if (taskAdd.HasError)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new Exceptions.AtException(Exceptions.AtErrorCodes.UnknownError, taskAdd.Error)
                };

            if (taskAdd.Canceled)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Aborted
                };
            
            if (taskAdd.Timeout)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Timeout
                };

            // If the command data is not a ResponseBase, this is null, which differs from Success
            // and so is reported as an error.
            var statuz = (taskAdd.Response.CommandData as Protocols.APT_VERTI_1.Commands.Responses.ResponseBase)?.StatusCode;

            if (statuz != StatusCodes.Success)
            {
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new System.IO.IOException(string.Format("Error occurred while adding a task. Converter response: {0}", statuz))
                };
            }

            if (results.TaskListStatus.Length == 0)
            {
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new System.IO.IOException("Task added successfully. No update on status.")
                };
            }

            // Picks the latest status whose TaskId equals the id returned by the add response; if
            // none match, or the response is not a TaskListAdd, this is null.
            var taskStatus = results.TaskListStatus.LastOrDefault(
                    status => status.TaskId == (taskAdd.Response.CommandData as Protocols.APT_VERTI_1.Commands.Responses.TaskListAdd)?.TaskId
                );

            switch (taskStatus?.StatusCode)
            {
                case StatusCodes.Error:
                    return new AptVerti1WmbusTransactionCompletedEventArgs
                    {
                        Status = TransactionStatus.Error,
                        Error = new System.IO.IOException(string.Format("Task added successfully. Task status from converter: {0}", taskStatus))
                    };
                // Removal by the garbage collector and both wait and execution timeouts are all
                // reported as a transaction timeout.
                case StatusCodes.DeletedByGarbageCollector:
                case StatusCodes.WaitTimeout:
                case StatusCodes.ExecTimeout:
                    return new AptVerti1WmbusTransactionCompletedEventArgs
                    {
                        Status = TransactionStatus.Timeout,
                    };
                // Reached when no status entry matched the added task's id.
                case null:
                    return new AptVerti1WmbusTransactionCompletedEventArgs
                    {
                        Status = TransactionStatus.Error,
                        Error = new Exceptions.AtException(Exceptions.AtErrorCodes.UnknownError)
                    };
                // Any status code not named above counts as success.
                default:
                    return new AptVerti1WmbusTransactionCompletedEventArgs
                    {
                        Status = TransactionStatus.CompletedSuccessfully
                    };
            }
        }

        public override void Cancel()
        {
            _device.CancelAll();
        }

        public override void Dispose()
        {
            _device = null;
        }

        /// <summary>
        /// Runs synchronously: it builds one task, blocks for the results and raises
        /// OnTransactionCompleted once before returning.
        /// </summary>
        public override void RunRequest(AT.Communication.Devices.Wmbus.TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout)
        {
            var wmFrame = frame as Frame;
            // A frame that is not a wireless M-Bus Frame returns here without raising any event.
            if (wmFrame == null) return;
            
            // Both wait and execution timeouts are whole seconds truncated to ushort; for example
            // a timeout of 90.7 s becomes 90.
            var addTaskTask = _device.AddTasksAndWaitForResults(
                false,
                new Task(new DeviceFilter(wmFrame.Header.MField, wmFrame.Header.AField, wmFrame.Header.Hw, wmFrame.Header.Sw, wmFrame.Header.Sw), new TaskConfig((ushort)timeout.TotalSeconds, (ushort)timeout.TotalSeconds, 0, TaskConfigFlag, (AT.Communication.Protocols.Wmbus.Data.CFieldTypes)wmFrame.Header.CField), wmFrame)
            );

            // Blocks the calling thread until the converter has answered or the task has ended.
            addTaskTask.Wait();
            var results = addTaskTask.Result;

            var taskStatus = GetStatus(results);

            // ElementAtOrDefault leaves Request null when the converter returned no add result.
            taskStatus.Request = results.TaskListAddResults.ElementAtOrDefault(0)?.Request;
            taskStatus.Results = results;

            if (taskStatus.Status == TransactionStatus.CompletedSuccessfully)
            {
                taskStatus.Response = GetFrame(results);
            }

            this.OnTransactionCompleted(taskStatus);
        }

        public override void SetEncryptionKey(byte[] aesKey, TimeSpan timeout)
        {
        }
    }
}
