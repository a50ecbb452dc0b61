/*
 * Runs a Wmbus frame as a task on an APT_VERTI_1 device and reports the outcome synchronously.
 * RunRequest builds a device filter and a task config from the frame header, then blocks until the
 * device returns the task-list results. GetStatus maps those results to a transaction status, and
 * GetFrame supplies the last received frame on success. The result is delivered through
 * OnTransactionCompleted on the calling thread. Cancel forwards to the device, and
 * SetEncryptionKey does nothing.
 */
using System;
using System.Linq;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Responses;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Procedures.Handlers
{
    public class AptVerti1WmbusCommunicationHandler : CommunicationHandlerBase
    {
        #region Prop abd fields

        private Device _device;

        public override TimeSpan Timeout => _device.Timeout;

        #endregion Prop abd fields

        #region Constructor, Destructor

        public AptVerti1WmbusCommunicationHandler(Device device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            _device = device;
        }

        #endregion Constructor, Destructor

        #region Public methods

        public override void Cancel()
        {
            _device.CancelAll();
        }

        public override void Dispose()
        {
            _device = null;
        }

        public override void RunRequest(TerminalDeviceBase terminal, FrameBase frame, TimeSpan timeout)
        {
            var wmbusFrame = frame as Frame;
            // Frames of any other type are ignored, and no completion event is raised for them.
            if (wmbusFrame == null) return;
            // Both the exec and wait timeouts take the timeout in whole seconds, truncated, so 2.7
            // s becomes 2. The header's C field is cast to the task type, and the frame itself is
            // the payload.
            var results = _device.AddTasksAndWaitForResults(tasks: new Task(
                new DeviceFilter(m: wmbusFrame.Header.MField, a: wmbusFrame.Header.AField, hw: wmbusFrame.Header.Hw,
                    version: wmbusFrame.Header.Sw, type: wmbusFrame.Header.Sw),
                new TaskConfig(execTimeout: (ushort) timeout.TotalSeconds, waitTimeout: (ushort) timeout.TotalSeconds,
                    repeat: 0, flags: 0, typ: (CFieldTypes) wmbusFrame.Header.CField),
                wmbusFrame), isBackroundTask: false);
            // Blocks the caller until the device returns results; there is no separate completion
            // callback.
            results.Wait();

            var taskListAddProcedureResults = results.Result;
            var eventArgs = GetStatus(taskListAddProcedureResults);
            // The reported request comes from the first add result, or is null when there is none.
            eventArgs.Request = taskListAddProcedureResults.TaskListAddResults?.ElementAtOrDefault(0)?.Request;
            eventArgs.Results = taskListAddProcedureResults;
            // Response is filled only on success, so every other status carries no response frame.
            if (eventArgs.Status == TransactionStatus.CompletedSuccessfully)
                eventArgs.Response = GetFrame(taskListAddProcedureResults);


            OnTransactionCompleted(eventArgs);
        }

        /// <summary>
        /// Returns the last frame in the results, for example the third of three, or null when
        /// there are none.
        /// </summary>
        private FrameBase GetFrame(TaskListAddProcedureResults results)
        {
            if (results.Frames.Length > 0) return results.Frames[results.Frames.Length-1];
            return null;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match decides. The order is: no add results,
        /// an add error, canceled, timeout, a response that is not a ResponseBase with
        /// DataCompNoError, and no task statuses. After that, the status of the added task decides.
        /// </summary>
        private AptVerti1WmbusTransactionCompletedEventArgs GetStatus(TaskListAddProcedureResults results)
        {
            if (results.TaskListAddResults.Length == 0)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new AtException(AtErrorCodes.UnknownError)
                };
            
           
            var taskListAdd = results.TaskListAddResults[0];

            if (taskListAdd.HasError)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new AtException(AtErrorCodes.UnknownError, taskListAdd.Error)
                };

            if (taskListAdd.Canceled)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Aborted,
                };

            if (taskListAdd.Timeout )
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Timeout,
                };
            if (!(taskListAdd.Response.CommandData is ResponseBase commandData) || commandData.StatusCode != StatusCodes.DataCompNoError)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new AtException(AtErrorCodes.UnknownError)
                };

            if (results.TaskListStatus.Length == 0)
                return new AptVerti1WmbusTransactionCompletedEventArgs
                {
                    Status = TransactionStatus.Error,
                    Error = new AtException(AtErrorCodes.UnknownError)
                };

            // Takes the latest status entry whose TaskId equals the id returned in the TaskListAdd
            // response. When nothing matches, status is null and the transaction is reported as an
            // error.
            var status = results.TaskListStatus.LastOrDefault(t => t.TaskId == (taskListAdd.Response.CommandData as  TaskListAdd)?.TaskId)?.StatusCode;
            switch (status)
            {
                case null:
                case StatusCodes.Error:
                    return new AptVerti1WmbusTransactionCompletedEventArgs
                    {
                        Status = TransactionStatus.Error,
                        Error = new AtException(AtErrorCodes.UnknownError)
                    };
                // A wait timeout, an exec timeout and removal by the garbage collector all count
                // as timeouts.
                case StatusCodes.WaitTimeout:
                case StatusCodes.ExecTimeout:
                case StatusCodes.DeletedByGarbageCollector:
                    return new AptVerti1WmbusTransactionCompletedEventArgs
                    {
                        Status = TransactionStatus.Timeout,
                    };
            }
            // Any other status code, whether listed here or not, is treated as success.
            return new AptVerti1WmbusTransactionCompletedEventArgs
            {
                Status = TransactionStatus.CompletedSuccessfully,
            };
        }

        /// <summary>
        /// Has no effect for this device.
        /// </summary>
        public override void SetEncryptionKey(byte[] aesKey, TimeSpan timeout)
        {
          
        }

        #endregion Public methods
    }

   
}
