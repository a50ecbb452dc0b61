/*
 * Command that closes the window given to the constructor. It can always execute and never raises
 * CanExecuteChanged.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class ExitCommand : ICommand, IDisposable
    {
        private Window _owner;

        public ExitCommand(Window owner)
        {
            _owner = owner;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Must not run after Dispose, which clears the owner.
            _owner.Close();
        }

        public void Dispose()
        {
            _owner = null;
        }
    }
}
