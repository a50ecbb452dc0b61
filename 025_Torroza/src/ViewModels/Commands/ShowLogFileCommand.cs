/*
 * Always-enabled command whose Execute asks the current Log instance to display the log.
 */
using Torroza.Assets.Logs;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class ShowLogFileCommand : ICommand, IDisposable
    {
        private Window _owner;

        public ShowLogFileCommand(Window owner)
        {
            _owner = owner;
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Never raised, because CanExecute always returns true.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            Log.Current.DisplayLog();
        }

        public void Dispose()
        {
            _owner = null;
        }
    }
}
