/*
 * Closes the owner window passed to the constructor whenever it is executed; the command is always
 * enabled and ignores its parameter.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Input;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class ExitCommand : ICommand, IDisposable
    {
        #region Fields

        private Window _owner;

        #endregion

        #region Constructors

        public ExitCommand(Window owner)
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
            // Close runs the window's normal closing sequence, so its Closing handlers still get
            // to act.
            _owner.Close();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Drops the window reference; Execute must not run after this.
            _owner = null;
        }

        #endregion
    }
}
