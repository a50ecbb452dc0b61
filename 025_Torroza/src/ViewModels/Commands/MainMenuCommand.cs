/*
 * Base class for main-menu commands that share an owner window and the main view model. The
 * constructor subscribes to the view model's PropertyChanged and forwards each property name to an
 * overridable hook, which derived commands use to re-evaluate CanExecute. Busy state and progress
 * reach listeners through ProgressUpdated, with updates that carry no busy value throttled.
 * Dispose clears the subscriber lists of both events.
 */
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Torroza.ViewModels.Commands
{
    public abstract class MainMenuCommand : IDisposable, ICommand
    {
        protected Window Owner;
        protected readonly MainWindowViewModel ViewModel;
        private bool _isBusy;
        /// <summary>
        /// This holds the time of the last delivered progress update and is used only by the
        /// throttle below.
        /// </summary>
        private DateTime _lastProgressUpdate = DateTime.Now;
        public event ProgressUpdateEventArgs.ProgressUpdateEventHandler ProgressUpdated;
        public event EventHandler CanExecuteChanged;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaiseProgressUpdated(new ProgressUpdateEventArgs(value));
            }
        }
        protected MainMenuCommand(Window owner, MainWindowViewModel viewModel)
        {
            Owner = owner;
            ViewModel = viewModel;
            // A null view model is accepted here, leaving the command without property-change
            // notifications.
            if (ViewModel != null)
                ViewModel.PropertyChanged += ViewModelPropertyChanged;
        }

        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnViewModelPropertyChanged(e.PropertyName);
        }

        protected void RaiseProgressUpdated(ProgressUpdateEventArgs args)
        {
            if (ProgressUpdated != null)
            {
                // Updates that carry a busy state pass at once. Any other update passes only when
                // more than 500 ms have elapsed since the last delivered one. For example, updates
                // at 0 ms and 300 ms deliver only the first.
                if (args.IsBusy.HasValue || DateTime.Now - _lastProgressUpdate > TimeSpan.FromMilliseconds(500))
                {
                    ProgressUpdated(this, args);
                    _lastProgressUpdate = DateTime.Now;
                }
            }
        }

        public virtual void Dispose()
        {
            ProgressUpdated = null;
            CanExecuteChanged = null;
        }
        public abstract void Execute(object parameter);
        public abstract bool CanExecute(object parameter);

        protected virtual void OnViewModelPropertyChanged(string propertyName)
        {
        }

        protected void RaiseCanExecuteChanged()
        {
            // The event is raised only when this is called on the owner's UI thread, and calls
            // from other threads raise nothing. It is queued at DataBind priority rather than
            // raised inline.
            if (CanExecuteChanged != null && Owner.Dispatcher.CheckAccess())
                Owner.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, (Action)(() => CanExecuteChanged?.Invoke(this, new EventArgs())));
        }
    }
}
