/*
 * Command that opens the about window as a modal dialog owned by the window given to the
 * constructor. It can always execute and never raises CanExecuteChanged.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torroza.Controls.AboutWindow.Views;

namespace Torroza.ViewModels.Commands
{
    public class AboutCommand : ICommand, IDisposable
    {
        private Window _owner;
        public event EventHandler CanExecuteChanged;

        public AboutCommand(Window owner)
        {
            _owner = owner;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The window is centred on the screen, not on the owner, and ShowDialog blocks until
            // it closes.
            Window window = new AboutWindow() { WindowStartupLocation = WindowStartupLocation.CenterScreen, Owner = _owner };
            window.ShowDialog();
        }

        public void Dispose()
        {
            // After Dispose, Execute opens a window with no owner.
            _owner = null;
        }
    }
}
