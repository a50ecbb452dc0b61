/*
 * Shows the licence settings window as a modal dialog centred over the owner window given to the
 * constructor. The command is always enabled, takes no view model and does not derive from
 * MainMenuCommand; Dispose only drops the owner reference.
 */
#region Using Directives

using Torroza.Controls.SettingsPanel.Views;
using System;
using System.Windows;
using System.Windows.Input;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class InkasentMobile2LicenceSettingsCommand : ICommand, IDisposable
    {
        #region Fields

        private Window _owner;

        #endregion

        #region Constructors

        public InkasentMobile2LicenceSettingsCommand(Window owner)
        {
            _owner = owner;
        }

        #endregion

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            Window win = new InkasentMobile2LicenceWindow();
            win.Owner = _owner;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Blocks until the window closes; its dialog result is not read.
            win.ShowDialog();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            _owner = null;
        }

        #endregion
    }
}
