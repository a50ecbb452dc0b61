/*
 * Pairs a task name with the exception that task raised, so failures can be collected per task.
 */
using System;

namespace Torroza.Import.Classes
{
    public class Error
    {
        public string TaskName { get; set; }
        public Exception Exception { get; set; }

        public Error(string taskName, Exception exception)
        {
            TaskName = taskName;
            Exception = exception;
        }
    }
}
