/*
 * Always-enabled command that opens the server login window modally, centred on the owner window
 * given at construction. The owner is its only state. Dispose clears the owner, after which the
 * window opens with a null owner.
 */
using Torroza.Controls.SettingsPanel.Views;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class SonarServerLoginCommand : ICommand, IDisposable
    {
        //
        // Поля
        //
        private Window _owner;


        //
        // Конструкторы
        //

        public SonarServerLoginCommand(Window owner)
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
            Window window = new SonarServerLoginWindow();
            window.Owner = _owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Blocks until the login window closes; its dialog result is not used.
            window.ShowDialog();
        }

        public void Dispose()
        {
            _owner = null;
        }
    }
}
