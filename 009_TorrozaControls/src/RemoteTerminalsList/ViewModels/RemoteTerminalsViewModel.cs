namespace Torroza.Controls.RemoteTerminalsList.ViewModels
{
    using Torroza.Controls.Mvvm;
    using Torroza.Models.Models.ReadsCollectors;

    using GalaSoft.MvvmLight.Command;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autofac;

    /// <summary>
    /// Lists reads collectors keyed by topic id and raises ReadsCollectorSelected when the user
    /// accepts one.
    /// </summary>
    public class RemoteTerminalsViewModel :
        ViewModelBase
    {
        #region fields

        /// <summary>
        /// Selected topic.
        /// </summary>
        private String _selected;

        /// <summary>
        /// Keys are Guids, but the ListBox writes the selected key into the String Selected through
        /// binding conversion.
        /// </summary>
        private Dictionary<Guid, String> _readsCollectorsList;

        private RelayCommand _acceptCommand;

        #endregion

        #region events

        /// <summary>
        /// Occures when reads collector was selected.
        /// </summary>
        public event EventHandler ReadsCollectorSelected;

        #endregion

        #region properties

        /// <summary>
        /// Gets list of all reads collectors.
        /// </summary>
        public Dictionary<Guid, String> ReadsCollectorsList
        {
            get { return _readsCollectorsList; }
            set
            {
                _readsCollectorsList = value;
                RaisePropertyChanged("ReadsCollectorsList");
            }
        }

        /// <summary>
        /// Selected topic.
        /// </summary>
        public String Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged("Selected");
                // Re-evaluates the OK button so it enables as soon as a collector is picked.
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region commands

        /// <summary>
        /// Gets command for accepting the selection.
        /// </summary>
        public RelayCommand AcceptCommand
        {
            get { return _acceptCommand ?? (_acceptCommand = new RelayCommand(OnAcceptCommandExecuted, CanExecuteAcceptCommand)); }
        }

        #endregion

        #region constructors

        public RemoteTerminalsViewModel()
        {
            // Loads synchronously, so the constructor blocks until the service returns.
            this.GetReadsCollectors();
        }

        #region dispose

        /// <summary>
        /// Raises the reads collector selected event if any subscribers.
        /// </summary>
        protected virtual void OnReadsCollectorSelected()
        {
            ReadsCollectorSelected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// True then method was called from dispose clear all resources.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // Subscribers are dropped first so nothing can be raised while or after the view model
            // is torn down.
            ReadsCollectorSelected = null;

            base.Dispose(disposing);

            if (_readsCollectorsList != null)
            {
                _readsCollectorsList.Clear();
                _readsCollectorsList = null;
                // The selection is cleared together with the list, so CanExecuteAcceptCommand is
                // false afterwards.
                _selected = null;
            }
        }

        #endregion

        #endregion

        #region methods

        /// <summary>
        /// Gets reads collectors list.
        /// </summary>
        private void GetReadsCollectors()
        {
            // The scope is disposed right after loading; the service does not outlive this call.
            using (var scope = Torroza.Models.Program.Container.BeginLifetimeScope())
            {
                var readsCollectorsService = scope.Resolve<IReadsCollectorsService>();
                var readsCollectors = readsCollectorsService.Get();

                // Entries are inserted in Login order and shown as "Login [Description]".
                // ToDictionary throws ArgumentException when two collectors share a TopicId.
                ReadsCollectorsList = readsCollectors.OrderBy(e => e.Login).
                    ToDictionary(e => e.TopicId, e => $"{e.Login} [{e.Description}]");
            }
        }

        /// <summary>
        /// Occurs when accept command was executed.
        /// </summary>
        private void OnAcceptCommandExecuted()
        {
            OnReadsCollectorSelected();
        }

        /// <summary>
        /// Returns true when accept command can be executed.
        /// </summary>
        /// <returns>True if command can be executed.</returns>
        private Boolean CanExecuteAcceptCommand()
        {
            // OK stays disabled until a collector is selected.
            return Selected != null;
        }

        #endregion
    }
}
