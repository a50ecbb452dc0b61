/*
 * Opens a modal about window centred on the screen and owned by the window given at construction.
 * The command can always execute and never raises CanExecuteChanged.
 */
using Torroza.Controls.AboutWindow.Views;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class AboutCommand : ICommand, IDisposable
    {
        #region Properties

        private Window _owner;

        #endregion

        public AboutCommand(Window owner)
        {
            this._owner = owner;
        }

        #region Implementacja ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var aboutWindow = new Controls.AboutWindow.Views.AboutWindow();
            aboutWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Owner keeps the about window above its owner, and ShowDialog blocks until the about
            // window closes.
            aboutWindow.Owner = this._owner;
            aboutWindow.ShowDialog();
        }

        #endregion

        public void Dispose()
        {
            // Only the owner reference is dropped, so an Execute after Dispose opens the window
            // with no owner.
            this._owner = null;
        }
    }
}
