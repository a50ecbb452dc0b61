/*
 * Event data for progress updates: a busy flag, a message and progress values keyed by enum
 * member, together with the delegate type that handlers use.
 */
using System.Collections.Generic;
using Torroza.Assets.Languages;

namespace Torroza.Controls.Classes
{
    public class ProgressUpdateEventArgs
    {
        public delegate void ProgressUpdateEventHandler(object sender, ProgressUpdateEventArgs args);

        /// <summary>
        /// The message-and-progress constructor leaves this null, while the flag-only constructor
        /// always sets it.
        /// </summary>
        public bool? IsBusy;
        public string Message;
        public Dictionary<System.Enum, decimal> ProgressStatus;

        public ProgressUpdateEventArgs(bool isBusy)
        {
            // Flag-only updates get the localized wait text and an empty progress map instead of
            // nulls.
            Message = LanguageManager.Current.GetString("PleaseWait");
            ProgressStatus = new Dictionary<System.Enum, decimal>();
            IsBusy = isBusy;
        }

        public ProgressUpdateEventArgs(string message, Dictionary<System.Enum, decimal> progressStatus)
        {
            Message = message;
            // The caller's dictionary is kept as passed, without copying, and it may be null.
            ProgressStatus = progressStatus;
        }
    }
}
