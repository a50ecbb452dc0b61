/*
 * Keeps a reference to an owner window for a command that is always enabled and ignores its
 * parameter; Dispose releases that window reference.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Input;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class HelpCommand : ICommand, IDisposable
    {
        #region Fields

        private Window _owner;

        #endregion

        #region Constructors

        public HelpCommand(Window owner)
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
        }
       
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Afterwards the command holds no reference to the window.
            _owner = null;
        }

        #endregion

    }
}
