/*
 * Pairs a task name with the exception raised while that task ran, so a failure can be reported
 * against its task.
 */
using System;

namespace Torroza.Import.Classes
{
    public class Error
    {
        #region Properties

        public string TaskName { get; set; }

        public Exception Exception { get; set; }

        #endregion

        #region Constructors

        public Error(string taskName, Exception exception)
        {
            TaskName = taskName;
            Exception = exception;
        }

        #endregion
    }
}
