/*
 * Always-enabled command that opens the change history window as a modal dialog. The dialog is
 * centred on screen and owned by the window given to the constructor, and Dispose clears that
 * owner reference.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torroza.Controls.AboutWindow.Views;

namespace Torroza.ViewModels.Commands
{
    public class ShowChangeHistoryCommand : ICommand, IDisposable
    {
        private Window _owner;

        /// <summary>
        /// Never raised here, since CanExecute always returns true.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        public ShowChangeHistoryCommand(Window window)
        {
            _owner = window;
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Dispose()
        {
            _owner = null;
        }

        public void Execute(object parameter)
        {
            Window window = new ChangeHistoryWindow();
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.Owner = _owner;
            window.ShowDialog();

        }
    }
}
