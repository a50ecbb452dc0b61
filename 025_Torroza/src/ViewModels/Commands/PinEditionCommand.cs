/*
 * Opens the device-type PIN window for the current model set as a modal dialog centred on the
 * owner. The command is always enabled and keeps its own owner and view model references instead
 * of deriving from the main-menu base.
 */
using Torroza.Controls.DeviceTypePinWindow.Views;
using Torroza.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class PinEditionCommand : ICommand , IDisposable
    {
        private Window _owner;
        private readonly MainWindowViewModel _viewModel;
        public PinEditionCommand(Window owner, MainWindowViewModel viewModel)
        {
            _owner = owner;
            _viewModel = viewModel;
        }
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The model set is read at execution time, so the window receives whatever set is
            // current then, which may be null.
            var win = new DeviceTypePinWindow(_viewModel.CurrentModelsSet);
            win.Owner = _owner;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
        }

        public void Dispose()
        {
            _owner = null;
        }
    }
}
