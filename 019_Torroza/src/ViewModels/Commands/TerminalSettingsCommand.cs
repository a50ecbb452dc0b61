/*
 * A command that opens the terminal settings window as a dialog over the owner given at
 * construction. When the user confirms, it raises OnTerminalRecreate so the subscriber can rebuild
 * its terminal. It also answers the window's question about a handheld sync service by reading the
 * registry.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using Torroza.Controls.SettingsPanel.Views;

namespace Torroza.ViewModels.Commands
{
    /// <summary>
    /// Opens the terminal settings; once they are confirmed the main view model recreates its terminal.
    /// </summary>
    public class TerminalSettingsCommand : ICommand
    {
        private readonly Window _owner;

        public event Action OnTerminalRecreate;

        public event EventHandler CanExecuteChanged;

        public TerminalSettingsCommand(Window owner)
        {
            _owner = owner;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var window = new TerminalSettingsWindow { Owner = _owner };
            // activeSync is true only when the key exists and holds a value named MajorVersion. A
            // missing key gives null, and null == true is false.
            window.OnWindowsMobileTerminalCheck += (out bool activeSync) =>
                activeSync = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows CE Services")?.GetValueNames().Contains("MajorVersion") == true;
            // ShowDialog returns false or null on cancel, so only a confirmation raises the event;
            // with no subscriber nothing happens.
            if (window.ShowDialog() == true)
                OnTerminalRecreate?.Invoke();
        }
    }
}
