/*
 * Carries a progress report made of a busy flag, a message and progress values keyed by enum. The
 * bool constructor fills in a localized wait message and an empty dictionary. The other
 * constructor takes the message and dictionary as given and leaves IsBusy null.
 */
using System;
using System.Collections.Generic;
using Torroza.Assets.Languages;

namespace Torroza.Controls.Classes
{
    public class ProgressUpdateEventArgs
    {
        public bool? IsBusy;
        public string Message;
        public Dictionary<System.Enum, decimal> ProgressStatus;

        public delegate void ProgressUpdateEventHandler(object sender, ProgressUpdateEventArgs args);

        public ProgressUpdateEventArgs(bool isBusy)
        {
            Message = LanguageManager.Current.GetString("PleaseWait");
            ProgressStatus = new Dictionary<Enum, decimal>();
            IsBusy = isBusy;
        }

        public ProgressUpdateEventArgs(string message, Dictionary<Enum, decimal> progressStatus)
        {
            Message = message;
            ProgressStatus = progressStatus;
        }
    }
}
