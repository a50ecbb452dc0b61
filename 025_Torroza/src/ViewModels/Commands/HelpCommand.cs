/*
 * Holds an owner window for an always-enabled help command. Dispose clears that reference so the
 * command no longer keeps the window reachable.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using System;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace Torroza.ViewModels.Commands
{
    public class HelpCommand : ICommand , IDisposable
    {
        private Window _owner;
        public HelpCommand(Window owner)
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
        }

        public void Dispose()
        {
            _owner = null;
        }
    }
}
