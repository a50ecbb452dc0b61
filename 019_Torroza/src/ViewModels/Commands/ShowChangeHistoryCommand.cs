/*
 * Always-enabled command that opens the change-history window modally, centred on the screen and
 * owned by the window given at construction. Dispose clears that owner reference, so later windows
 * open without an owner.
 */
using Torroza.Controls.AboutWindow.Views;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class ShowChangeHistoryCommand : ICommand, IDisposable
    {
        private Window _owner;


        public ShowChangeHistoryCommand(Window window)
        {
            _owner = window;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Never raised, since CanExecute is constant.
        /// </summary>
        public event EventHandler CanExecuteChanged;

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
