/*
 * Shows the device-type PIN window for the view model's current model set as a modal dialog
 * centred over the owner window. The command is always enabled, and Dispose clears only the owner
 * reference.
 */
using Torroza.Controls.DeviceTypePinWindow.Views;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class PinEditionCommand : ICommand, IDisposable
    {
        #region Fields

        private Window _owner;
        private readonly MainWindowViewModel _viewModel;

        #endregion

        public PinEditionCommand(Window owner, MainWindowViewModel viewModel)
        {
            _owner = owner;
            _viewModel = viewModel;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The model set is read at execution time, so the window gets whichever set is current
            // then.
            var win = (new DeviceTypePinWindow(_viewModel.CurrentModelsSet));
            win.Owner = _owner;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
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
