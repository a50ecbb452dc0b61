/*
 * Always-enabled, stateless command that asks the application's shared log to display itself.
 * CanExecuteChanged is never raised.
 */
using System;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class ShowLogFileCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            Assets.Logs.Log.Current.DisplayLog();
        }

        #endregion
    }
}
