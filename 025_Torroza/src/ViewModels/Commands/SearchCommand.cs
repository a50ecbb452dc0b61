/*
 * Opens a modal search window for the view model's current models set, and is enabled only while
 * that set has at least one measurement point. The constructor subscribes to the view model's
 * property changes and to the set's collection changes. Both then raise CanExecuteChanged so bound
 * controls ask CanExecute again. Execute passes the window's search results to the view model, and
 * SearchClosed removes those handlers when the window closes.
 */
using Torroza.Controls.SearchPanel.Views;
using Torroza.Database.Local;
using Torroza.Database.Local.Model;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class SearchCommand : ICommand, IDisposable
    {
        /// <summary>
        /// Owner window (usually main window of application)
        /// </summary>
        private Window _owner;
        /// <summary>
        /// ViewModel
        /// </summary>
        private MainWindowViewModel _viewModel;
        /// <summary>
        /// Constructor
        /// </summary>
        public SearchCommand(Window owner, MainWindowViewModel viewModel)
        {
            // Both arguments are checked before any field is set or any event is subscribed.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }
            _viewModel = viewModel;
            // When CurrentModelsSet is replaced, the command must re-raise CanExecuteChanged and
            // hook the new set.
            _viewModel.PropertyChanged += MainViewModelPropertyChanged;
            if (_viewModel?.CurrentModelsSet != null)
            {
                // Removing the handler before adding it keeps it attached to this set at most
                // once, because removing a handler that is not attached does nothing.
                _viewModel.CurrentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                _viewModel.CurrentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
            }
            _owner = owner;
        }

        public bool CanExecute(object parameter)
        {
            // A null set, a null MeasurementPoint or an empty MeasurementPoint each give false,
            // which disables any control bound to this command.
            return (_viewModel?.CurrentModelsSet != null &&
                _viewModel.CurrentModelsSet.MeasurementPoint != null &&
                _viewModel.CurrentModelsSet.MeasurementPoint.Any());
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var searchWindow = new Torroza.Controls.SearchPanel.Views.SearchWindow(_viewModel.CurrentModelsSet)
            {
                Owner = _owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // Search results go straight to the view model; this command does not handle them.
            searchWindow.OnSearchCompleted += _viewModel.OnMeasurementPointSearchCompleted;
            searchWindow.Closed += SearchClosed;
            // ShowDialog blocks until the window closes, and SearchClosed then runs.
            searchWindow.ShowDialog();
        }

        public void Dispose()
        {
            _owner = null;
            _viewModel = null;
        }

        /// <summary>
        /// Event handler
        /// CollectionChanged in CurrentModelsSet
        /// </summary>
        private void CurrentModelsSet_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // If nothing listens, nothing is sent to the dispatcher.
            if (this.CanExecuteChanged != null)
            {
                // Dispatcher.Invoke runs the raise synchronously on the owner window's dispatcher
                // thread, whichever thread changed the collection.
                _owner.Dispatcher.Invoke(new Action(() =>
                {
                    this.CanExecuteChanged(this, new EventArgs());
                }));
            }
        }

        private void MainViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentModelsSet":
                    {
                        if (this.CanExecuteChanged != null)
                        {
                            // Unlike the collection handler, this event is raised on the calling
                            // thread.
                            this.CanExecuteChanged(this, new EventArgs());
                        }
                        // The replacement set gets the same single-subscription hookup as in the
                        // constructor.
                        if (_viewModel?.CurrentModelsSet != null)
                        {
                            _viewModel.CurrentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                            _viewModel.CurrentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
                        }
                        break;
                    }
            }
        }

        private void SearchClosed(object sender, EventArgs e)
        {
            // Only SearchWindow instances get this handler, in Execute, so the cast holds.
            var searchWindow = (Torroza.Controls.SearchPanel.Views.SearchWindow)sender;
            // Detaching both handlers means the closed window no longer refers to the view model's
            // handler or to this command.
            searchWindow.OnSearchCompleted -= _viewModel.OnMeasurementPointSearchCompleted;
            searchWindow.Closed -= SearchClosed;
        }


    }
}
