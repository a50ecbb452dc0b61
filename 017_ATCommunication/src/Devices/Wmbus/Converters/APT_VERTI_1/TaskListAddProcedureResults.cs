/*
 * Bundles the outcome of adding tasks: the frames sent, the transaction results and the task-list
 * status responses.
 */
using APT = AT.Communication.Protocols.APT_VERTI_1;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1
{
    public class TaskListAddProcedureResults
    {
        public APT.Frame[] Frames { get; }

        public TransactionCompletedArgs<APT.Frame>[] TaskListAddResults { get; }

        public APT.Commands.Responses.TaskListStatus[] TaskListStatus { get; }

        /// <summary>
        /// Stores the three arrays as passed, without copying them. Only code in the same assembly
        /// can create an instance.
        /// </summary>
        internal TaskListAddProcedureResults(APT.Frame[] frames,
            TransactionCompletedArgs<APT.Frame>[] transactionResults, APT.Commands.Responses.TaskListStatus[] taskListStatus)
        {
            Frames = frames;
            TaskListAddResults = transactionResults;
            TaskListStatus = taskListStatus;
        }
    }
}
