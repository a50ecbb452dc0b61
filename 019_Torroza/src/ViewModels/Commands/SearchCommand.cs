/*
 * Opens a modal search window over the current models set. The command is enabled only when that
 * set has at least one measurement point. It keeps CanExecuteChanged current by listening for
 * view-model changes to CurrentModelsSet and to the set's CollectionChanged, and it attaches to
 * each new set as it is assigned. While the window is open, its search-completed event is wired to
 * the view model's handler, and it is unwired when the window closes.
 */
using Torroza.Controls.SearchPanel.Views;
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
        //
        // Поля
        //

        private Window _owner;
        /// <summary>
        /// Supplies the models set and the search-completed handler. Dispose nulls it.
        /// </summary>
        private MainWindowViewModel _viewModel;


        //
        // Конструкторы
        //

        public SearchCommand(Window owner, MainWindowViewModel viewModel)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            _viewModel = viewModel;
            _viewModel.PropertyChanged += MainViewModelPropertyChanged;
            if (_viewModel?.CurrentModelsSet != null)
            {
                // Removing before adding keeps at most one subscription on a given set, so
                // re-attaching never doubles CanExecuteChanged raises.
                _viewModel.CurrentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                _viewModel.CurrentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
            }

            _owner = owner;
        }


        //
        // Методы
        //

        public bool CanExecute(object parameter)
        {
            // Both a null and an empty MeasurementPoint collection give false. For example, a
            // loaded set with zero points leaves search disabled.
            return _viewModel?.CurrentModelsSet != null
                 && _viewModel.CurrentModelsSet.MeasurementPoint != null
                 && _viewModel.CurrentModelsSet.MeasurementPoint?.Any() == true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SearchWindow window = new SearchWindow(_viewModel.CurrentModelsSet);
            window.Owner = _owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.OnSearchCompleted += _viewModel.OnMeasurementPointSearchCompleted;
            window.Closed += SearchClosed;
            // Blocks until the search window closes; SearchClosed runs on close.
            window.ShowDialog();
        }

        public void Dispose()
        {
            _owner = null;
            _viewModel = null;
        }

        /// <summary>
        /// Raised through the owner's Dispatcher.Invoke, so command sources re-query CanExecute on
        /// the UI thread whichever thread changed the collection.
        /// </summary>
        private void CurrentModelsSet_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CanExecuteChanged != null)
            {
                _owner.Dispatcher.Invoke(new Action(() =>
                {
                    CanExecuteChanged(this, new EventArgs());
                }));
            }
        }

        private void MainViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentModelsSet")
            {
                // Raised whenever the set is replaced, including when it becomes null, which
                // disables the command.
                CanExecuteChanged?.Invoke(this, new EventArgs());

                if (_viewModel?.CurrentModelsSet != null)
                {
                    _viewModel.CurrentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                    _viewModel.CurrentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
                }
            }
        }

        private void SearchClosed(object sender, EventArgs e)
        {
            var window = (SearchWindow)sender;
            window.OnSearchCompleted -= _viewModel.OnMeasurementPointSearchCompleted;
            // Both subscriptions are detached, so the closed window no longer holds delegates to
            // this command or the view model.
            window.Closed -= SearchClosed;
        }
    }
}
