/*
 * Base class for main-menu commands that share an owner window and the main view model. It relays
 * the view model's PropertyChanged to the overridable OnViewModelPropertyChanged hook, throttles
 * ProgressUpdated notifications, and posts CanExecuteChanged through the owner's dispatcher.
 */
#region Using Directives

using Torroza.Controls.Classes;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

#endregion

namespace Torroza.ViewModels.Commands
{
    public abstract class MainMenuCommand : IDisposable, ICommand
    {
        #region Fields

        protected Window Owner;
        protected readonly MainWindowViewModel ViewModel;

        /// <summary>
        /// Time of the last forwarded progress event, initialised at construction and read by the
        /// throttle in RaiseProgressUpdated.
        /// </summary>
        private DateTime _lastProgressUpdate = DateTime.Now;

        #endregion

        #region Constructors

        protected MainMenuCommand(Window owner, MainWindowViewModel viewModel)
        {
            Owner = owner;
            ViewModel = viewModel;
            // A null view model is accepted and just means no property-change callbacks.
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ViewModelPropertyChanged;
            }
        }

        #endregion

        #region Properties

        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                this.RaiseProgressUpdated(new ProgressUpdateEventArgs(value));
            }
        }

        #endregion

        #region Members

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnViewModelPropertyChanged(e.PropertyName);
        }

        protected void RaiseProgressUpdated(ProgressUpdateEventArgs args)
        {
            if (this.ProgressUpdated != null)
            {
                // Events carrying an IsBusy value always pass; others pass only after more than
                // 500 ms since the last forwarded one, so a report 200 ms later is dropped and one
                // 600 ms later is sent.
                if (args.IsBusy.HasValue == true || DateTime.Now - _lastProgressUpdate > TimeSpan.FromMilliseconds(500))
                {
                    this.ProgressUpdated(this, args);
                    _lastProgressUpdate = DateTime.Now;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clears every subscriber of both events.
        /// </summary>
        public virtual void Dispose()
        {
            this.ProgressUpdated = null;
            this.CanExecuteChanged = null;
        }

        #endregion

        #region ICommand Members

        public abstract void Execute(object parameter);

        public abstract bool CanExecute(object parameter);

        public event ProgressUpdateEventArgs.ProgressUpdateEventHandler ProgressUpdated;

        public event EventHandler CanExecuteChanged;

        protected virtual void OnViewModelPropertyChanged(string propertyName)
        {
        }

        protected void RaiseCanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
            {
                // Only a call on the owner's UI thread posts the event, at DataBind priority, and
                // ?.Invoke rechecks for subscribers when it runs; a call from another thread
                // raises nothing.
                if (this.Owner.Dispatcher.CheckAccess() == true)
                {
                    this.Owner.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() => this.CanExecuteChanged?.Invoke(this, new EventArgs())));
                }
            }
        }

        #endregion
    }
}
